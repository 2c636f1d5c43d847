/*
 * Row of four text fields whose text form joins them with single spaces. The debugger shows that
 * text unquoted.
 */
namespace roaster_core.InterfaceLibrary.FileFormats
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Product1xRow
    {
        public string address
        {
            get; set;
        }

        public string name { get; set; }

        public string type { get; set; }

        public string size { get; set; }

        public override string ToString()
        {
            // A null property adds nothing between its spaces, so the separators stay in place and
            // there are always three spaces.
            return this.address + " " + this.name + " " + this.type + " " + this.size;
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }
    }


}

/*
 * Plain row of four string fields, which ToString joins with spaces and the debugger display
 * reuses.
 */
using System.Diagnostics;

namespace roaster_core.FileFormats
{

#pragma warning disable CS8618 // Non-nullable field is uninitialized.
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Product1xRow
    {
        public string address { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string size { get; set; }
        public override string ToString()
        {
            // A null field becomes empty in the concatenation, which leaves two adjacent spaces.
            return address + " " + name + " " + type + " " + size;
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }
    }
}

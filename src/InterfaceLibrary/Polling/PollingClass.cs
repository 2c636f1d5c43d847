
/*
 * Declares an empty class whose only member is a parameterless constructor that does nothing.
 */
namespace roaster_core.InterfaceLibrary.Polling
{
    public class PollingClass
    {
        public PollingClass()
        {
        }
    }
}

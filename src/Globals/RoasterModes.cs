/*
 * ushort mode codes 0 to 3 with Description text; UNKNOWN shares the MANUAL description.
 */
using System.ComponentModel;

namespace roaster_core.Globals
{
    public enum RoasterModes : ushort
    {
        [Description("MANUAL")]
        UNKNOWN = 0,

        [Description("MANUAL")]
        MANUAL = 1,

        [Description("BURNER")]
        BURNER = 2,

        [Description("PROFILE")]
        PROFILE = 3
    };
}

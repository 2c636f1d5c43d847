/*
 * Roast mode codes backed by ushort; MANUAL, BURNER and PROFILE are 1 to 3.
 */
namespace roaster_core.FileFormats
{
    public enum RoasterMode : ushort { 
        MANUAL = 1,
        BURNER = 2,
        PROFILE = 3
    }
}

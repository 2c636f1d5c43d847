/*
 * An empty internal class with only a parameterless constructor and no members.
 */
namespace roaster_core.Globals
{
    internal class BBDataAttribute
    {
        public BBDataAttribute()
        {
        }
    }
}

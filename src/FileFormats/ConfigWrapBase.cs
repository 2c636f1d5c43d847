/*
 * A generic wrapper whose constructor takes a T but keeps nothing.
 */
using RalrinorLoggingStatic;

namespace roaster_core.FileFormats
{
    public class ConfigWrapBase<T>
    {
        public ConfigWrapBase(T configfile)
        {
        }
    }
}

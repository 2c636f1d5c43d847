/*
 * Common base for 2.x file types that can keep the 1.x legacy file they were converted from,
 * readable through LegacyFile.
 */
using System.IO;
using RalrinorLoggingStatic;
using Newtonsoft.Json.Linq;

namespace roaster_core.FileFormats
{
    public abstract class LSR2XBase : LSRFilesBase
    {
        protected LSRLegacyFile _associated1XFile;

        public LSR2XBase(Stream Stream2Open) : base(Stream2Open)
        {
        }

        public LSR2XBase():base((Stream)null)
        {
            
        }
        public LSRLegacyFile LegacyFile
        {
            get => _associated1XFile;
        }
    }

}

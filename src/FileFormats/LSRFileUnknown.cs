/*
 * Fallback file type whose load test accepts every stream without reading it, and whose save
 * writes nothing.
 */
using System.IO;

namespace roaster_core.FileFormats
{
    public class LSRFileUnknown : LSRFilesBase
    {
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            return true;
        }

        protected override void SaveFile(FileInfo FileNew) { }

        public LSRFileUnknown(FileInfo? fileInfo = null) : base(fileInfo) { }
    }
}

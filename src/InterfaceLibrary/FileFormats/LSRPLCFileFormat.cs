/*
 * Recognises PLC files by extension and refuses to save them.
 */
using System;
using System.IO;
using ILL = LoringLoggingStatic;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public class LSRPLCFileFormat : LSRFilesBase
    {

        public LSRPLCFileFormat(FileInfo FileSpec) : base(FileSpec) { }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // The check is case-insensitive through ToUpper, and the contents are not inspected.
            if (FileHandle.Extension.ToUpper() == ".DLI")
            {
                _fileTypeCorrect = true;
                _format = LSRFormatTypes.LSRPLCFileFormat;
            }
            else _fileTypeCorrect = false;

            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("Saving a PLC file is not supported");
        }

    }
}

/*
 * Recognizes PLC files by their .DLI extension alone, without reading the stream, and refuses to
 * save them.
 */
using System;
using System.ComponentModel.Design;
using System.IO;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// This class supports files from Beijer set for LSR and in the PLC
    /// </summary>
    public class LSRPLCFileFormat : LSRFilesBase
    {
        public LSRPLCFileFormat(FileInfo FileSpec) : base(FileSpec) { }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // Upper-casing makes the check case-insensitive, so data.dli passes; _format is set
            // only on a match and left unchanged otherwise.
            if (FileHandle.Extension.ToUpper() == ".DLI") { 
                _fileTypeCorrect = true;
                _format = LSRFormatTypes.LSRPLCFileFormat;
            }
            else
            {
                _fileTypeCorrect = false;
            }

            return _fileTypeCorrect;

        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("Saving PLC files is not supported.");
        }
    }
}

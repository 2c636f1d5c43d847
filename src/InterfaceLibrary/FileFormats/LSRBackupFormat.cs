/*
 * Recognises backup files by their extension alone. The contents are not read, and saving is
 * refused.
 */
using System;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public class LSRBackupFormat : LSRFilesBase
    {
        public LSRBackupFormat(System.IO.FileInfo FileSpec) : base(FileSpec) { }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // Comparison is case-insensitive through ToUpper, so ".lzip" matches too. FileHandle
            // is set by the base constructor before this runs.
            if (FileHandle.Extension.ToUpper() == ".LZIP")
            {
                _fileTypeCorrect = true;
                // Format changes only on a match and otherwise stays NONE.
                _format = LSRFormatTypes.LSRBackupFormat;
            }
            else _fileTypeCorrect = false;

            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("Saving a backup file is not supported");
        }
        
    }

}

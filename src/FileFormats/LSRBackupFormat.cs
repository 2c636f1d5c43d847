/*
 * Recognizes a backup archive purely by its file extension without reading any content, and
 * refuses to save it.
 */
using System;
using System.IO;

namespace roaster_core.FileFormats
{
    public class LSRBackupFormat: LSRFilesBase
    {
        public LSRBackupFormat(FileInfo FileSpec)
            : base(FileSpec)
        {
        }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // Upper-casing makes the test case-insensitive: "backup.lzip" and "BACKUP.LZip" both
            // pass, while a mismatch leaves _format unchanged.
            if(FileHandle.Extension.ToUpper() == ".LZIP")
            {
                _fileTypeCorrect = true;
                _format = LSRFormatTypes.LSRBackupFormat;
            }
            else
            {
                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("Backup files cannot be saved.");
        }
    }
}

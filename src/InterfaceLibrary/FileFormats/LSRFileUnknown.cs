/*
 * Placeholder file object that does no loading and does no saving.
 */
using System.IO;
using ILL = LoringLoggingStatic;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public class LSRFileUnknown : LSRFilesBase
    {
         /// <summary>
         /// With a null stream the base constructor skips the type test, so FileTypeOk stays false
         /// and Format stays NONE.
         /// </summary>
         public LSRFileUnknown() : base((Stream)null)
         {

         }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            return true;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
        }
    }

    
}

/*
 * Common base for legacy formats, adding only a constructor that forwards the stream.
 */
using System.IO;
using System.IO.Ports;
using LSRBeijeriXCFLib;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public abstract class LSRLegacyFile : LSRFilesBase
    {
        /// <summary>
        /// Path2Stream is dropped; only the stream reaches LSRFilesBase.
        /// </summary>
        public LSRLegacyFile(Stream Stream2Open, string Path2Stream) : base(Stream2Open) { }
    }
}

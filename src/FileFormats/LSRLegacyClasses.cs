using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using LSRBeijeriXCFLib;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Base class for legacy files whose file format is not plain white flat
    /// </summary>
    public abstract class LSRLegacyFile : LSRFilesBase
    {
        /// <summary>
        /// Path2Stream is accepted here but not passed to the base or stored.
        /// </summary>
        public LSRLegacyFile(Stream Stream2Open, string Path2Stream) : base(Stream2Open) { }
    }

    /// <summary>
    /// These are the files from the legacy recipe files.
    /// </summary>
    public abstract class LSRLegacyRecipeFiles : LSRLegacyFile
    {
        public abstract LSRRoastRecipe Convert();
        protected List<ushort> _recipeWords = new List<ushort>();

        public LSRLegacyRecipeFiles(Stream Stream2Open, string Path2Stream) : base(Stream2Open, Path2Stream)
        {
            // Updated is stamped with the local time when the file is read, not with any time
            // stored in the file.
            Updated = DateTime.Now;
        }

        public List<ushort> RecipeWords { get => _recipeWords; }

        /// <summary>
        /// Plain cast keeps only the low 16 bits, so 65536 becomes 0 and -1 becomes 65535; no range
        /// check is made.
        /// </summary>
        public static ushort Int2Ushort(int TheInt)
        {
            return (ushort)TheInt;
        }
    }
}

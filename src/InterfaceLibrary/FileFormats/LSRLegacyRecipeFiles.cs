/*
 * Base for legacy recipe files that hold their content as a list of 16-bit words and convert to an
 * LSRRoastRecipe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LSRBeijeriXCFLib;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public abstract class LSRLegacyRecipeFiles : LSRLegacyFile
    {
        protected List<ushort> _recipeWords = new List<ushort>(); /*new way of processing - more like Modbus*/

        public abstract LSRBeijeriXCFLib.LSRRoastRecipe Convert();
        /// <summary>
        /// Returns the same list instance, so changes made through it affect this object.
        /// </summary>
        public List<ushort> RecipeWords { get { return _recipeWords; } }

        public LSRLegacyRecipeFiles(Stream Stream2Open, string Path2Stream) : base(Stream2Open, Path2Stream) { }
        
        /// <summary>
        /// In an unchecked context the cast keeps the low 16 bits. For example, -1 becomes 65535
        /// and 70000 becomes 4464.
        /// </summary>
        public static ushort Int2Ushort(int TheInt)
        {
            return (ushort)TheInt;
        }
    }
}

// Stand-in for the maker's config/recipe file library (LSRBeijeriXCFLib), which no registry serves:
// the panel's product name list (.lprd, JSON).
using System.Collections.Generic;
using System.IO;

namespace LSRBeijeriXCFLib
{
    public class LSRRoasterProducts
    {
        public string ObjectName => nameof(LSRRoasterProducts);
        public List<string> ProductNames { get; set; } = new List<string>();

        /// <summary>
        /// Null when the text is not a product list; the reader is left open.
        /// </summary>
        public static LSRRoasterProducts LoadProdList(StreamReader reader)
        {
            return XcfFile.Read<LSRRoasterProducts>(reader, true);
        }

        public static LSRRoasterProducts LoadProdList(FileInfo file)
        {
            return XcfFile.Read<LSRRoasterProducts>(file);
        }

        public void LSR_SaveProdList(string path)
        {
            XcfFile.Write(this, path);
        }
    }
}

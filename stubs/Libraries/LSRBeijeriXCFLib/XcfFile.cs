// Stand-in for the maker's config/recipe file library (LSRBeijeriXCFLib), which no registry serves:
// the JSON file form shared by its configs, recipes and product lists.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LSRBeijeriXCFLib
{
    /// <summary>
    /// Every file carries "ObjectName" (its class name); text that is not JSON or names another class
    /// loads as null. The reader is read to its end and left open.
    /// </summary>
    internal static class XcfFile
    {
        internal static T Read<T>(TextReader reader, bool adjustUnicode) where T : class
        {
            string text = reader.ReadToEnd();
            if (adjustUnicode)
            {
                // UTF-16 text read as 8-bit leaves NULs between the characters; a BOM may stay in front.
                text = text.Replace("\0", "").Replace("\uFEFF", "");
            }
            try
            {
                JObject obj = JObject.Parse(text);
                if (obj["ObjectName"]?.ToString() != typeof(T).Name)
                {
                    return null;
                }
                return obj.ToObject<T>();
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static T Read<T>(FileInfo file) where T : class
        {
            using (StreamReader reader = new StreamReader(file.FullName))
            {
                return Read<T>(reader, true);
            }
        }

        internal static void Write(object data, string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
        }
    }
}

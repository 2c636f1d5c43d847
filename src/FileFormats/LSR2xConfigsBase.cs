using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RalrinorLoggingStatic; 
using roaster_core;
using LSRBeijeriXCFLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Base class for the various Configuration classes of various LSR file formats
    /// this class implements the *.lcfg data type
    /// </summary>
    public abstract class LSR2xConfigsBase : LSR2XBase
    {
        /// <summary>
        /// Set only when this config was built from a 1.x file rather than loaded from a 2.x file.
        /// </summary>
        private bool _converted = false;
        public bool Converted
        {
            get => _converted;
            set => _converted = value;
        }

        /// <summary>
        /// return list of embeded files
        /// </summary>
        /// <returns></returns>
        public static List<string> Get2xEmbeddedConfigNames()
        {
            // Only resources of this assembly are searched, so configs embedded in a calling
            // assembly are never found.
            var assembly = Assembly.GetExecutingAssembly();
            var availableResources = assembly.GetManifestResourceNames();
            var filesFound = new List<string>();
            // Any resource name containing ".lcfg" anywhere counts, not just names ending in it.
            filesFound.AddRange(availableResources.Where(x => x.Contains(".lcfg")).ToList());
            return filesFound;
        }

        /// <summary>
        /// searches for a specific file does not need the internal folder structure included
        /// returns the actual file name of the embedded file if found otherwise empty string
        /// </summary>
        /// <param name="FileURL"> partial or full file name with path</param>
        /// <param name="version">optional restriction to specific version</param>
        /// <returns>the qualified internalized file name</returns>
        public static string EmbeddedFileExists(string FileURL, string version = null)
        {
            List<string> FilesFound = Get2xEmbeddedConfigNames();

            // An empty name returns an empty string, but a name that matches nothing returns null
            // from FirstOrDefault, so callers must test both.
            if (String.IsNullOrEmpty(FileURL))
            {
                return string.Empty;
            }
            // The first matching resource wins, so a short partial name such as "2_1" can match
            // several files and the result depends on resource order.
            string FileFound = FilesFound.Where(x => (version == null || x.Contains(version)) &&
                                                     (String.IsNullOrEmpty(FileURL) || x.Contains(FileURL))).FirstOrDefault();
            return FileFound;
        }

        /// <summary>
        /// retrieves an embedded  file
        /// </summary>
        /// <param name="FileURL"></param>
        /// <param name="version"></param>
        /// <returns>if not found returns null , make sure you test and close file!</returns>
        public static StreamReader GetEmbeddedFile(string FileURL, string version = null)
        {
            // The search is run again on the name passed in, so a fully qualified resource name
            // also works here.
            var qualFileToSearch = EmbeddedFileExists(FileURL, version);
            if (string.IsNullOrEmpty(qualFileToSearch)) return null;
            var _assembly = Assembly.GetExecutingAssembly();
            var stream = _assembly.GetManifestResourceStream(qualFileToSearch);
            // The caller owns the reader and must close it; closing it also closes the resource
            // stream.
            StreamReader sr = new StreamReader(stream);
            return sr;
        }

        /// <summary>
        /// Looks for an embedded file and if found extracts it to the specified folder.
        /// </summary>
        /// <param name="CFGFileName"> the embedded file name</param>
        /// <param name="FolderLocation"> the folder it is to be saved in</param>
        /// <returns> returns true if a file was found. PLEASE note does not confirm save</returns>
        public static bool ExportEmbeddedFile(string CFGFileName, DirectoryInfo FolderLocation)
        {
            // The export uses the first embedded match for the partial name, but the file on disk
            // is written under the name as passed.
            var qualFileToSearch = EmbeddedFileExists(CFGFileName);
            if (!string.IsNullOrEmpty(qualFileToSearch))
            {
                // The file is written straight into the folder, so a name holding path parts ends
                // up in a subfolder that must already exist.
                var targetPath = System.IO.Path.Combine(FolderLocation.FullName, CFGFileName);

                var reader = GetEmbeddedFile(qualFileToSearch);
                var data = reader.ReadToEnd();
                reader.Close();

                // StreamWriter overwrites any existing file of that name and writes UTF-8.
                StreamWriter writer = new StreamWriter(targetPath);
                writer.Write(data);
                writer.Close();
                return true;
            }

            return false;
        }

        public static bool TryParse(string configTextFile, out ILSRRoasterConfig configClass)
        {
            if (string.IsNullOrEmpty(configTextFile))
            {
                configClass = null;
                return false;
            }
            // The order matters: every config text holding "LSRRoasterConfig2_4" or
            // "LSRRoasterConfig2_1" also holds "LSRRoasterConfig", so the more specific names must
            // be tested first.
            try
            {
                if (configTextFile.Contains("LSRRoasterConfig2_4"))
                {
                    configClass = JsonConvert.DeserializeObject<LSRRoasterConfig2_4>(configTextFile);
                    return (configClass != null);
                }
                else if (configTextFile.Contains("LSRRoasterConfig2_1"))
                {
                    configClass = JsonConvert.DeserializeObject<LSRRoasterConfig2_1>(configTextFile);
                    return (configClass != null);
                }
                else if (configTextFile.Contains("LSRRoasterConfig"))
                {
                    // Any text naming "LSRRoasterConfig" with no known suffix is read as a 2.0x
                    // config.
                    configClass = JsonConvert.DeserializeObject<LSRRoasterConfig2_0x>(configTextFile);
                    return (configClass != null);
                }
            }
            catch (JsonException)
            {
                // Malformed text is not a config.
            }

            configClass = null;
            return false;
        }
        protected LSR2xConfigsBase(Stream stream2Open) : base(stream2Open)
        {
        }

        /// <summary>
        /// Wraps a 1.x config for conversion: it takes over the 1.x file handle and is marked
        /// unsaved so the converted result gets written.
        /// </summary>
        protected LSR2xConfigsBase(Beijer1xConfig Config1x2Convert) : base(null)
        {
            _associated1XFile = Config1x2Convert;
            Converted = true;
            FileHandle = Config1x2Convert.FileHandle;
            _issaved = false;
        }

        /// <summary>
        /// The config to copy is not used here; each subclass copies its own data.
        /// </summary>
        public LSR2xConfigsBase(LSR2xConfigsBase Config2Copy = null) : base(null)
        {
        }

        /// <summary>
        /// called to merge the data of another config file into this one
        /// </summary>
        /// <param name="Config1x2Convert"></param>
        public abstract void Merge(LSR2xConfigsBase Config1x2Convert);

    }
}

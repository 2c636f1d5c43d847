/*
 * Builds and places the CSV output file for data acquisition. A name is made from a roaster ID (or
 * a zero placeholder) plus a UTC timestamp, and an existing name gets a numeric suffix so nothing
 * is overwritten. The output directory and the current file are kept in step, so changing the
 * directory moves the file's path into it.
 */
using roaster_core.InterfaceLibrary.DataAq;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.Polling;
using roaster_core.Models;
using CsvHelper;
using System;
using System.Linq;
using System.Text;
using System.IO;
using roaster_core.InterfaceLibrary.AutomationDirect;
using roaster_core.InterfaceLibrary.Beijer;

namespace roaster_core.InterfaceLibrary.DataAq
{
    public class DA_EngineBase
    {
        /// <summary>
        /// Starts true here, and only subclass code such as SetOutputFile turns it off.
        /// </summary>
        protected bool _UseRRNameFormat = true;
        protected DirectoryInfo _outputDirectory;
        protected FileInfo _outputCSV;

        protected PollingSession _diagSession = new PollingSession();


        public static string BuildFileName(HBRoaster hBRoaster = null)
        {

            StringBuilder fn = new StringBuilder();
            DateTime dt = DateTime.UtcNow;

            // A missing roaster or an empty ID falls back to the placeholder prefix, so the name
            // keeps the same shape.
            if (hBRoaster != null && !string.IsNullOrEmpty(hBRoaster.Info.RoasterID.Text))
            {
                fn.Append(hBRoaster.Info.RoasterID.Text + "_");
            }
            else
            {
                fn.Append("000000_");
            }
            // UTC with underscores in place of colons gives a sortable stamp that is legal in a
            // Windows file name.
            fn.Append(dt.ToString("yyyyMMddTHH_mm_ss_fffZ") + "_");
            fn.Append("RoastReporter");
            fn.Append(".csv");
            return fn.ToString();
        }

        /// <summary>
        /// Returns the given path unchanged if it is free. Otherwise it tries "run1.csv",
        /// "run2.csv" and so on (for "run.csv") in the same directory until a name is unused.
        /// </summary>
        public static FileInfo CheckAndIndexedFilename(FileInfo fileInfo)
        {
            var basename = Path.GetFileNameWithoutExtension(fileInfo.Name);
            var extension = fileInfo.Extension;
            var idx = 0;
            var backfile = basename;
            var tmpFileName = fileInfo.FullName;
            while (File.Exists(tmpFileName))
            {
                idx++;
                // The index goes straight after the base name with no separator.
                backfile = string.Format("{0}{1}{2}", basename, idx, extension);
                tmpFileName = Path.Combine(fileInfo.Directory.FullName, backfile);
            }
            return new FileInfo(tmpFileName);
        }

        public FileInfo OutputCSV
        {
            get 
            {
                return _outputCSV;
            }
            private set
            {
                _outputCSV = value;
            }

        }
        public DirectoryInfo OutputDirectory {
            get
            {
                return _outputDirectory;
            }
            set
            {
                _outputDirectory = value;
                // Only the file name is kept and re-rooted in the new directory. With no file yet,
                // only the directory changes.
                if (_outputCSV != null)
                {
                    _outputCSV = this.CreateFIWithDirectory(_outputCSV.Name);
                }
            }
        }

        public void UseRRNameFormat()
        {
            _UseRRNameFormat = true;
        }

        /// <summary>
        /// Needs _outputDirectory set first, since its FullName is read.
        /// </summary>
        public FileInfo CreateFIWithDirectory(string file)
        {
            return new FileInfo(Path.Combine(_outputDirectory.FullName, file));
        }
    }
}

/*
 * Lets callers set where CSV output goes, either as a directory or as an explicit file, and helps
 * pad rows with empty fields.
 */
using roaster_core.InterfaceLibrary.DataAq;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.Polling;
using roaster_core.Models;
using CsvHelper;
using System.IO;
using roaster_core.InterfaceLibrary.AutomationDirect;
using roaster_core.InterfaceLibrary.Beijer;

namespace roaster_core.InterfaceLibrary.DataAq
{
    public class DA_EngineCSVBase : DA_EngineBase
    {
        public void SetOutputDirectory(DirectoryInfo dirOut)
        {
            OutputDirectory = dirOut;
        }
        public void SetOutputFile(FileInfo csvOut)
        {
            // An explicit file turns off the generated naming. The fields are set directly, so the
            // directory comes from the file and the OutputDirectory setter's re-rooting is
            // skipped.
            _UseRRNameFormat = false;
            _outputCSV = csvOut;
            _outputDirectory = _outputCSV.Directory;
        }
        protected void PrefixEmpty(CsvWriter csv, int count=3)
        {

            // With the default count of 3, three empty cells are written. Zero or a negative count
            // writes none.
            for (int i = 0; i < count; i++)
            {
                csv.WriteField(string.Empty);
            }
        }

        /// <summary>
        /// Handler for data
        /// </summary>
        public delegate void DataEvent(RRModbusCSV data);
    }
}

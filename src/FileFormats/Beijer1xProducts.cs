/*
 * Loads a headerless comma-separated file into a plain list of product names. The file is accepted
 * only when the first row's address is C225, or X202 with size 1. Saving is refused.
 */
using RalrinorLoggingStatic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// This is the CSV file used only by Beijer v1.x OIT's - This filetype was replaced in the v1.x HMI with the RoasterPointCFXXXXXX files.
    /// </summary>
    public class Beijer1xProducts : LSRLegacyFile
    {
        public List<string> Products { get; } = new List<string>();

	    public Beijer1xProducts(Stream Stream2Open, string Path2Stream = null) : base(Stream2Open, Path2Stream){}

        protected override bool FileTypeTestNLoad(StreamReader streadm_reader)
        {
            try
            {
                CsvHelper.CsvReader csv = new CsvHelper.CsvReader(streadm_reader, new CsvHelper.Configuration.CsvConfiguration(CultureInfo.InvariantCulture){Delimiter = ",", Comment = '#', TrimOptions = CsvHelper.Configuration.TrimOptions.Trim, IgnoreBlankLines = true, HasHeaderRecord = false}, true);
		        var records = csv.GetRecords<Product1xRow>();

                List<Product1xRow> productrows = records.ToList();

                // The list is cleared before the signature test, so a rejected or failed load
                // leaves it empty rather than holding a previous file's names.
                Products.Clear();

                // An empty file makes productrows[0] throw, and the catch logs that at Info level
                // and turns it into false.
                if ((productrows[0].address == "C225") || ((productrows[0].address == "X202") && (productrows[0].size == "1")))
                {
                    foreach(var prod in productrows)
                    {
                        // The C225 signature row, END, inactivity-timeout rows and nameless rows
                        // are skipped. An X202 signature row that has a name is kept as a product.
                        if(!prod.address.Contains("INACTIVITY_TIMEMOUT_MIN") && prod.address != "END" && prod.address != "C225" && !string.IsNullOrEmpty(prod.name))
                        {
                            Products.Add(prod.name);
                        }
                    }

                    _fileTypeCorrect = true;

                    return true;
                }
            }
            catch (Exception ex) { LLog.AppLog.Info("FileTypeTestNLoad failed - file is not a valid Beijer 1x Products CSV", ex);}

            return false;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotImplementedException("Saving v1.x Product Files is not Supported");
        }

    }
}

/*
 * Reads a headerless four-column CSV of address, value, type and length into an address-to-ushort
 * map, then translates known addresses into a 2.0x roaster config object. The loader accepts the
 * file only when its first row is the Y41/BI/1 signature. Convert2_0x reads the map that the load
 * fills, so loading must come first. Saving is refused.
 */
using RalrinorLoggingStatic;
using LSRBeijeriXCFLib;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// THis is the CSV file used only by Beijer v1.x OIT's - This filetype was replaced in the HMI.v2 with the LSRRoasterConfigx point filetype in the RoasterPointCFXXXXXX CSV files.
    /// </summary>
    public class Beijer1xConfig : LSRLegacyFile
    {
        /// <summary>
        /// Keyed by the row address, this map is filled only by FileTypeTestNLoad and read by
        /// Convert2_0x, and OnexConfigs exposes this same instance.
        /// </summary>
        protected Dictionary<string, ushort> _1xConfigs = new Dictionary<string, ushort>();

	    public Beijer1xConfig(Stream Stream2Open, string Path2Stream) : base(Stream2Open, Path2Stream){} 

        public Dictionary<string, ushort> OnexConfigs { get { return _1xConfigs; } }

        protected override bool FileTypeTestNLoad(StreamReader streadm_reader)
        {
            if (streadm_reader == null) {return false;}

            try
            {
                List<Beijer1xConfigRecord> records = null;
                // With no header, fields bind to the record's properties by column order. Setting
                // MissingFieldFound to null lets short rows load with unset properties instead of
                // throwing, and the final true keeps the caller's reader open.
                records = new CsvHelper.CsvReader(streadm_reader, new CsvHelper.Configuration.CsvConfiguration(CultureInfo.InvariantCulture){HasHeaderRecord = false, MissingFieldFound = null}, true).GetRecords<Beijer1xConfigRecord>().ToList();

                if((records == null)||(records.Count == 0)) {return false;}

                //Check the signature fields must have specific contents.
                if ((records == null)||(records[0].Address != "Y41") || (records[0].Type != "BI") || (records[0].Length != "1")){ return false; }

                _fileTypeCorrect = true;

                _format = LSRFormatTypes.Beijer1xConfigFormat;

                foreach(var rec in records)
                {
                    // Only rows with an address other than END, a value and a non-ST type are
                    // stored. A value that is not a whole number from 0 to 65535 throws, as does a
                    // repeated address, and either one ends in the catch with false.
                    if((rec.Address != "END") && !string.IsNullOrEmpty(rec.Address)&& !string.IsNullOrEmpty(rec.Value) && !string.IsNullOrEmpty(rec.Type) && (rec.Type != "ST"))
                    {
                        _1xConfigs.Add(rec.Address, System.Convert.ToUInt16(rec.Value, CultureInfo.InvariantCulture));
                    }
                }

                _fileTypeCorrect = true;

                return true;
            }
            catch (Exception ex)
            {
                LLog.AppLog.Error("Beijer1xConfig - FileTypeTestNLoad failed", ex);
            }

            return false;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotImplementedException("Saving v1.x Configuration Files is not Supported");
        }

        public LSRRoasterConfig2_0x Convert2_0x()
        {
            LSRRoasterConfig2_0x newOC = new LSRRoasterConfig2_0x();
            newOC.RoasterID = "FROM_T100.CSV";
            newOC.ObjectRev = "1.0";

            try
            {
                // Temperatures scale by 10, so a stored 45 becomes 450. The product is an int, so
                // a result above 65535 (a stored 7000 becomes 70000) throws OverflowException,
                // which the catch logs before the method returns null instead of a partial object.
                if (_1xConfigs.ContainsKey("V1506")) { newOC.TSBMaxTmp = System.Convert.ToUInt16(_1xConfigs["V1506"] * 10, CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("V1507")) { newOC.TSBMinTmp = System.Convert.ToUInt16(_1xConfigs["V1507"] * 10, CultureInfo.InvariantCulture); }
                // Dividing by 10.0 gives a double that Convert rounds to the nearest whole number
                // with ties to even, so 125 gives 12.5 and then 12, while 135 gives 14.
                if (_1xConfigs.ContainsKey("V1530")) { newOC.AHTimeSec = System.Convert.ToUInt16(_1xConfigs["V1530"] / 10.0, CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("V1532")) { newOC.DrpGreenTmr = System.Convert.ToUInt16(_1xConfigs["V1532"] * 100, CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("V1531")) { newOC.PstRoastTmr = System.Convert.ToUInt16(_1xConfigs["V1531"] / 10.0, CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("V1527")) { newOC.ChfQTmr = System.Convert.ToUInt16(_1xConfigs["V1527"] * 100.0, CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("V1526")) { newOC.CoolTime = System.Convert.ToUInt16(_1xConfigs["V1526"] / 10.0, CultureInfo.InvariantCulture); }

                //Bools
                if (_1xConfigs.ContainsKey("C435")) { newOC.AACOn = System.Convert.ToBoolean(_1xConfigs["C435"], CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("C445")) { newOC.DegCEnabled = System.Convert.ToBoolean(_1xConfigs["C445"], CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("C116")) { newOC.BzrAtEOR = System.Convert.ToBoolean(_1xConfigs["C116"], CultureInfo.InvariantCulture); }
                // This one is inverted: any nonzero stored value turns AutoEmail off, and zero
                // turns it on.
                if (_1xConfigs.ContainsKey("C237")) { newOC.AutoEmail = !System.Convert.ToBoolean(_1xConfigs["C237"], CultureInfo.InvariantCulture); }
                if (_1xConfigs.ContainsKey("V1517")) { newOC.AACDeb4EOR = System.Convert.ToUInt16(_1xConfigs["V1517"] * 10, CultureInfo.InvariantCulture); }
                // Integer division truncates here, unlike the rounding divisions above, so 129
                // becomes 12.
                if (_1xConfigs.ContainsKey("V1515")) { newOC.ACTirValue = System.Convert.ToUInt16(_1xConfigs["V1515"]/10, CultureInfo.InvariantCulture); }

                return newOC;
            }
            catch (Exception ex) { LLog.AppLog.Error(ex.Message); }

            return null;

        }

    }

    public class Beijer1xConfigRecord
    {
        public string Address { get; set; }
        public string Value { get; set; }
        public string Type { get; set; }
        public string Length { get; set; }

        public Beijer1xConfigRecord() { }
    }
}

/*
 * Reads roast report CSV files into typed sample series, one ReportTag per recorded address, along
 * with a few roaster identity fields from the header. LoadReport drives the work: BuildTagTable
 * first has the subclass register its tags through ConstructTags, then CsvHelper reads each line.
 * Header lines go to ParseRRParameters or to the Report Timestamp match until the address row,
 * which ParseAddressData turns into a column-to-address map. Each later row goes to ParseRowData
 * (2.x) or ParseRow1xData (1.x). These extend TimeStamps and the start/end range, and route each
 * cell by its address prefix into the matching signal dictionary. RoastReporter_v1_04 is a 1.x
 * reader built on this base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using CsvHelper;

using LoringLoggingStatic;

using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.Models;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Holds the state and parsing shared by both report layouts. Subclasses supply ConstructTags,
    /// which must fill the signal dictionaries before rows are read, because the row parsers look
    /// tags up by address name.
    /// </summary>
    public abstract class RoastReporter2xBase : LSRFilesBase
    {
        public enum RRTypes { RRV1_2014, RRV1_2015, RRV1_2015_1, RR_V1_2016, RR_V2 }

        /// <summary>
        /// Maps a column index in a data row to its address name, filled from the address row.
        /// Indexes below the first data column have no entry.
        /// </summary>
        protected Dictionary<int, string> _map;
        /// <summary>
        /// Maps an address to its tag for the discrete, integer and string signals, rebuilt by
        /// BuildTagTable on each load.
        /// </summary>
        protected Dictionary<string, TagElement> _allTags;

        protected abstract void ConstructTags();
     
        /// <summary>
        /// Returns the same list the row parsers append to, with one entry per accepted row in file
        /// order.
        /// </summary>
        public List<DateTime> TimeStamps => _timeStamps;

        protected List<DateTime> _timeStamps = new List<DateTime>();

        /// <summary>
        /// MaxValue here and MinValue below act as sentinels, so the first sample sets both bounds.
        /// With no rows read, they keep these extremes.
        /// </summary>
        public DateTime StartDateTime { get; set; } = DateTime.MaxValue;

        public DateTime EndDateTime { get; set; } = DateTime.MinValue;

        protected Dictionary<string, ReportTag<bool>> _discreteSignals = new Dictionary<string, ReportTag<bool>>();
        /// <summary>
        /// Each call copies the dictionary's values into a new list.
        /// </summary>
        public List<ReportTag<bool>> DiscreteSignals => _discreteSignals.Values.ToList();

        /// <summary>
        /// Looks a tag up by address name; an unknown name throws KeyNotFoundException. The
        /// two-argument form reads one sample by row index from the same tag, and the typed pairs
        /// below follow this pattern.
        /// </summary>
        public ReportTag<bool> SignalByName_bool(string keystring)
        {
            return _discreteSignals[keystring];
        }
        public bool SignalByName_bool(string keystring, int rowindex)
        {
            return _discreteSignals[keystring][rowindex];
        }

        /// <summary>
        /// Warning bits are checked after the configuration bits and before faults and plain
        /// discrete signals.
        /// </summary>
        protected Dictionary<string, ReportTag<bool>> _warning = new Dictionary<string, ReportTag<bool>>();
        public List<ReportTag<bool>> WarningSignals => _warning.Values.ToList();

        public ReportTag<bool> SignalByName_Warnings(string keystring)
        {
            return _warning[keystring];
        }
        public bool SignalByName_Warnings(string keystring, int rowindex)
        {
            return _warning[keystring][rowindex];
        }
        protected Dictionary<string, ReportTag<bool>> _faults = new Dictionary<string, ReportTag<bool>>();
        public List<ReportTag<bool>> FaultSignals => _faults.Values.ToList();

        public ReportTag<bool> SignalByName_Faults(string keystring)
        {
            return _faults[keystring];
        }
        public bool SignalByName_Faults(string keystring, int rowindex)
        {
            return _faults[keystring][rowindex];
        }

        protected Dictionary<string, ReportTag<int>> _ushortSignals = new Dictionary<string, ReportTag<int>>();
        public List<ReportTag<int>> UshortSignals => _ushortSignals.Values.ToList();

        public ReportTag<int> SignalByName_us(string keystring)
        {
            return _ushortSignals[keystring];
        }
        public int SignalByName_us(string keystring, int rowindex)
        {
            return _ushortSignals[keystring][rowindex];
        }

        /// <summary>
        /// Configuration integer registers are checked before the plain integer ones when a
        /// register cell is routed.
        /// </summary>
        protected Dictionary<string, ReportTag<int>> _ushortConfigSignals = new Dictionary<string, ReportTag<int>>();
        public List<ReportTag<int>> ConfigAnalogSignals => _ushortConfigSignals.Values.ToList();

        public ReportTag<int> SignalByName_usCFG(string keystring)
        {
            return _ushortConfigSignals[keystring];
        }
        public int SignalByName_usCFG(string keystring, int rowindex)
        {
            return _ushortConfigSignals[keystring][rowindex];
        }

        /// <summary>
        /// Configuration bits are checked first when a discrete cell is routed.
        /// </summary>
        protected Dictionary<string, ReportTag<bool>> _boolConfigSignals = new Dictionary<string, ReportTag<bool>>();
        public List<ReportTag<bool>> ConfigDiscreteSignals => _boolConfigSignals.Values.ToList();

        public ReportTag<bool> SignalByName_bCFG(string keystring)
        {
            return _boolConfigSignals[keystring];
        }
        public bool SignalByName_bCFG(string keystring, int rowindex)
        {
            return _boolConfigSignals[keystring][rowindex];
        }

        /// <summary>
        /// Real values are fed by 1.x columns whose address starts with V or 4, and in 2.x by
        /// registers not found in the integer or string sets.
        /// </summary>
        protected Dictionary<string, ReportTag<double>> _realSignals = new Dictionary<string, ReportTag<double>>();
        public List<ReportTag<double>> RealSignals => _realSignals.Values.ToList();

        public ReportTag<double> SignalByName_real(string keystring)
        {
            return _realSignals[keystring];
        }
        public double SignalByName_real(string keystring, int rowindex)
        {
            return _realSignals[keystring][rowindex];
        }

        protected Dictionary<string, ReportTag<string>> _stringSignals = new Dictionary<string, ReportTag<string>>();
        public List<ReportTag<string>> StringSignals => _stringSignals.Values.ToList();

        public ReportTag<string> SignalByName_str(string keystring)
        {
            return _stringSignals[keystring];
        }
        public string SignalByName_str(string keystring, int rowindex)
        {
            return _stringSignals[keystring][rowindex];
        }


        /// <summary>
        /// These header fields are set by ParseRRParameters and stay null if the report has no
        /// matching line.
        /// </summary>
        public string RoasterID { get; set; }

        public string RoasterSWPartNumber { get; set; }

        public string RoasterSWRev { get; set; }

        public string RoasterSWChangelist { get; set; }

        public string RRVersion { get; set; }

    
        #region RR Parsing

        /// <summary>
        /// The prefix match is greedy, so match.Value is the text up to and including the last
        /// colon, and it must equal one of the labels exactly. Returns true only when a label is
        /// recognized and text follows it, for example "Roaster ID: R1" sets RoasterID to "R1".
        /// </summary>
        public bool ParseRRParameters(string GenericString)
        {
            string pattern = "^.+:";
            Regex regex = new Regex(pattern);

            Match match = regex.Match(GenericString);
            
            if (match.Success)
            {
                switch (match.Value)
                {
                    case "Roaster ID:":
                        string pattern1 = "^Roaster ID: (.+)";
                        Regex regex1 = new Regex(pattern1);

                        Match m1 = regex1.Match(GenericString);

                        // Fails when nothing follows the label and its space, as with "Roaster
                        // ID:" alone. The break then falls through to the final return false.
                        if (m1.Success)
                        {
                            RoasterID = m1.Groups[1].Value.Trim();

                            return true;
                        }

                        break;

                    case "Roaster Software Part Number:":
                        string pattern2 = "^Roaster Software Part Number: (.+)";
                        Regex regex2 = new Regex(pattern2);

                        Match m2 = regex2.Match(GenericString);

                        if (m2.Success)
                        {
                            RoasterSWPartNumber = m2.Groups[1].Value.Trim();

                            return true;
                        }

                        break;

                    case "Roaster SW Rev:":
                        string pattern3 = @"Roaster SW Rev: (.+)";
                        Regex regex3 = new Regex(pattern3);

                        Match m3 = regex3.Match(GenericString);

                        if (m3.Success)
                        {
                            RoasterSWRev = m3.Groups[1].Value.Trim();

                            return true;
                        }

                        break;

                    case "Roaster SW Changelist:":
                        string pattern4 = "^Roaster SW Changelist: (.+)";
                        Regex regex4 = new Regex(pattern4);

                        Match m4 = regex4.Match(GenericString);

                        if (m4.Success)
                        {
                            RoasterSWChangelist = m4.Groups[1].Value.Trim();

                            return true;
                        }

                        break;
                    case "RA/RR Version:":
                        // The dot matches any single character, which covers the slash in the
                        // label.
                        string pattern5 = @"^RA.RR Version: (.+)";
                        Regex regex5 = new Regex(pattern5);

                        Match m5 = regex5.Match(GenericString);

                        if (m5.Success)
                        {
                            RRVersion = m5.Groups[1].Value.Trim();

                            return true;
                        }

                        break;
                    // Lines with an unrecognized label are ignored by returning false.
                    default:
                        return false;

                }

            }

            // Also reached for lines that contain no colon.
            return false;
        }
        #endregion

        /// <summary>
        /// Only passes the stream to the base constructor; parsing happens later in LoadReport.
        /// </summary>
        public RoastReporter2xBase(Stream Stream2Open)
            :base(Stream2Open)
        {
           
        }
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Roast reports are written by the recorder, not saved from here.
        /// </summary>
        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotSupportedException("Roast reports cannot be saved.");
        }

        /// <summary>
        /// Counts rows using the first discrete signal the dictionary enumerates. Returns 0 when
        /// there are no discrete signals or that signal has no samples.
        /// </summary>
        public int Length
        {
            get
            {
                if (_discreteSignals.Count > 0 && _discreteSignals.Values.ToList()[0].AllSamples.Count > 0)
                {
                    return _discreteSignals.Values.ToList()[0].AllSamples.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Columns before startidx get no entry, so the row parsers must loop from the same index.
        /// For example, with startidx 4, an address row of 6 fields gives keys 4 and 5.
        /// </summary>
        protected void ParseAddressData(int startidx, string[] addresses)
        {
            _map = new Dictionary<int, string>();

            for (int i = startidx; i < addresses.Length; i++)
            {
                _map.Add(i, addresses[i]);
            }
        }

        /// <summary>
        /// Must run before any row is parsed, since ConstructTags fills the dictionaries the row
        /// parsers index into. Dictionary.Add throws ArgumentException if two tags share a
        /// DeviceDataAddress, and LoadReport catches that and reports an unreadable file. Warning,
        /// fault, configuration and real signals are not entered here.
        /// </summary>
        protected void BuildTagTable()
        {
            _allTags = new Dictionary<string, TagElement>();

            // The create tags function where the associated devices constuction the tags that fit into the framework
            ConstructTags();

            foreach (TagElement te in _discreteSignals.Values)
            {

                _allTags.Add(te.DeviceDataAddress, te);
            }
            foreach (TagElement te in _ushortSignals.Values)
            {
                _allTags.Add(te.DeviceDataAddress, te);
            }
            foreach (TagElement te in _stringSignals.Values)
            {
                _allTags.Add(te.DeviceDataAddress, te);
            }

        }

        /// <summary>
        /// Parses a 1.x row: column 0 is the time of day, column 2 a millisecond count, and column
        /// 1 is not read. The date comes from dataStart. Returns false only when the time fails to
        /// parse, which ends LoadReport's loop.
        /// </summary>
        protected bool ParseRow1xData(DateTime dataStart, string[] fields)
        {
            // Parse TimeMark from Col 1 or 2
            bool good = DateTime.TryParseExact(fields[0], "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime timePart);
            double percent = 0;
            // A missing or non-numeric value leaves percent at 0, so the sample falls on the whole
            // second.
            double.TryParse(fields[2], NumberStyles.Any, CultureInfo.InvariantCulture, out percent);

            if (!(good && good))
            {
                return false;
            }

            // For example, 08:15:30 with 250 in column 2 gives 08:15:30.250 on dataStart's date.
            timePart = timePart.AddMilliseconds(percent);

            DateTime sampleTime = new DateTime(dataStart.Year, dataStart.Month, dataStart.Day
                        , timePart.Hour, timePart.Minute, timePart.Second, timePart.Millisecond);

            if (sampleTime < StartDateTime)
            {
                StartDateTime = sampleTime;
            }
            if (sampleTime > EndDateTime)
            {
                EndDateTime = sampleTime;
            }

            _timeStamps.Add(sampleTime);

            // Data columns begin at 3, matching ParseAddressData(3, ...) for 1.x. A row longer
            // than the address row makes _map[i] throw KeyNotFoundException, which is not caught
            // here.
            for (int i = 3; i < fields.Length; i++)
            {
                if (!string.IsNullOrEmpty(_map[i]))
                {
                    // The first character of the address picks the target set: X10 goes to the
                    // discrete signals and V2000 to the real ones.
                    string sigtype = _map[i].Substring(0, 1);
                    try
                    {
                        switch (sigtype)
                        {
                            case "X":
                            case "Y":
                            case "S":
                            case "C":
                                // The tag must already exist. An address not registered by
                                // ConstructTags throws KeyNotFoundException, which propagates out
                                // to LoadReport.
                                _discreteSignals[_map[i]].UpdateValue(_discreteSignals[_map[i]].Parse(fields[i]), sampleTime);
                                break;
                            case "V":
                            case "4":
                            case "STR_HardDisk":
                                // A V or 4 address with no real tag is logged and skipped, so the
                                // row does not fail.
                                if (_realSignals.ContainsKey(_map[i]))
                                {
                                    // double.Parse here uses the invariant culture, like the
                                    // time fields.
                                    _realSignals[_map[i]].UpdateValue(double.Parse(fields[i], CultureInfo.InvariantCulture), sampleTime);
                                    break;
                                }
                                LLog.AppLog.Error("STR_HardDisk value do not exit in signal arrays " + _map[i] + " ");
                                break;
                            default:
                                // A plain Exception is not caught by the FormatException handler
                                // below, so an unknown prefix aborts the whole load in LoadReport.
                                throw new Exception("Address does not exist in signal type");
                        }
                    }
                    catch (FormatException fe)
                    {
                        // Only a bad cell value is tolerated: it is logged and the rest of the row
                        // is still read.
                        LLog.AppLog.Error("Format Exception on " + _map[i] + " " + fe.Message);
                    }
                }
            }

            // Returns true even when some cells failed to parse; only the time decides whether
            // reading continues.
            return true;
        }

        /// <summary>
        /// Sends a bit value to the first set that holds mapname, in the order configuration,
        /// warning, fault, plain discrete. A name in none of them is dropped without error.
        /// </summary>
        private void FindAndAddDiscrete(string mapname, string fields, DateTime sampleTimeMark)
        {
            try
            {
                if (_boolConfigSignals.ContainsKey(mapname))
                {
                    _boolConfigSignals[mapname].UpdateValue(_boolConfigSignals[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
                else if (_warning.ContainsKey(mapname))
                {
                    _warning[mapname].UpdateValue(_warning[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
                else if (_faults.ContainsKey(mapname))
                {
                    _faults[mapname].UpdateValue(_faults[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
                else if (_discreteSignals.ContainsKey(mapname))
                {
                    _discreteSignals[mapname].UpdateValue(_discreteSignals[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
            }
            catch (Exception)
            {
                // Rethrowing keeps the original exception type, so the caller's FormatException
                // handler catches parse errors from here.
                throw;
            }
        }

        /// <summary>
        /// The lookup order is config integer, then integer, string, real, then discrete. String
        /// values are stored as raw text with no parsing.
        /// </summary>
        private void FindAndAddUshort(string mapname,  string fields, DateTime sampleTimeMark)
        {
            try
            {
                if (_ushortConfigSignals.ContainsKey(mapname))
                {
                    _ushortConfigSignals[mapname].UpdateValue(_ushortConfigSignals[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
                else if (_ushortSignals.ContainsKey(mapname))
                {
                    _ushortSignals[mapname].UpdateValue(_ushortSignals[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
                else if (_stringSignals.ContainsKey(mapname))
                {
                    // Strings bypass Parse, so any text, including empty text, is accepted.
                    _stringSignals[mapname].UpdateValue(fields, sampleTimeMark);
                    return;
                }
                else if (_realSignals.ContainsKey(mapname))
                {
                    _realSignals[mapname].UpdateValue(_realSignals[mapname].Parse(fields), sampleTimeMark);
                    return;
                }
                // A register filed with the discrete signals, such as MHR783.
                FindAndAddDiscrete(mapname, fields, sampleTimeMark);
            }
            catch (Exception)
            {
                // As above, rethrowing lets the caller's FormatException handler catch
                // the error.
                throw;
            }
         
        }
        /// <summary>
        /// Parse row data using fields array as source.
        /// </summary>
        /// <param name="fields">From CSvParser</param>
        protected bool ParseRowData(string[] fields)
        {
            // Parse TimeMark from Col 2
            bool goodDate = DateTime.TryParse(fields[0], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime datePart);
            // Column 0 holds the date and column 1 the time. AdjustToUniversal converts the date
            // to UTC before only its date part is kept below.
            bool goodTime = DateTime.TryParse(fields[1], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime timePart);
            double percent = 0;
            // The milliseconds in column 2 are added only when both they and the time parse; a bad
            // value leaves the sample on the whole second.
            if (double.TryParse(fields[2], NumberStyles.Any, CultureInfo.InvariantCulture, out percent) && goodTime)
            {
                timePart=timePart.AddMilliseconds( percent);
            }
            // A bad date or time ends the load, because LoadReport stops at the first false.
            if (!(goodDate && goodTime))
            {
                return false;
            }


            // Only the time of day from the time column is kept, and it is added to the date from
            // the first column (which the recorder writes as a full UTC timestamp).
            DateTime sampleTime = datePart.Date.Add(timePart.TimeOfDay);

            // The bounds track the earliest and latest sample, so rows out of time order still
            // widen the range.
            if (sampleTime < StartDateTime)
            {
                StartDateTime = sampleTime;
            }
            if (sampleTime > EndDateTime)
            {
                EndDateTime = sampleTime;
            }

            _timeStamps.Add(sampleTime);

            // Column 3 is not read; data starts at 4 to match ParseAddressData(4, ...) in the 2.x
            // layout.
            for (int i = 4; i < fields.Length; i++)
            {
                // An address shorter than two characters makes Substring throw
                // ArgumentOutOfRangeException, which escapes to LoadReport.
                string sigtype = _map[i].Substring(0,2);
                try
                {
                    switch (sigtype)
                    {
                        case "MC":
                            FindAndAddDiscrete(_map[i], fields[i],sampleTime);
                            break;
                        case "MH":
                            FindAndAddUshort(_map[i], fields[i], sampleTime);
                            break;
                        case "MI":
                            // The third character separates registers from bits: MIR5 goes to
                            // FindAndAddUshort and MI5 to FindAndAddDiscrete. An address of
                            // exactly "MI" throws IndexOutOfRangeException here.
                            if (_map[i][2]=='R')
                                 FindAndAddUshort(_map[i], fields[i], sampleTime);
                            else
                            FindAndAddDiscrete(_map[i], fields[i], sampleTime);
                            break;
                        default:
                            // As in the 1.x parser, this escapes the FormatException handler and
                            // ends the load.
                            throw new Exception("Address does not exist in signal type");
                    }
                }
                catch(FormatException fe)
                {
                    LLog.AppLog.Error("Format Exception on " + _map[i] + " " + fe.Message);
                }
            }

            return true;
        }

        /// <summary>
        /// Reads a report: header lines up to the address row (first field "Date" in the 2.x
        /// layout, "Time" in the 1.x one), then one sample per row until a row does not parse.
        /// The 1.x rows carry no date: it comes from the "Report Timestamp:" header line.
        /// </summary>
        protected bool LoadReport(StreamReader sr, bool v2)
        {
            // Any exception other than a per-cell FormatException lands in the catch below and
            // marks the file unreadable. Rows parsed before it stay in the signal sets.
            try
            {
                BuildTagTable();
                // This is the fallback date for 1.x rows when no Report Timestamp line comes
                // before the address row.
                DateTime dataStart = DateTime.Today;
                bool inRows = false;
                // The third argument leaves the StreamReader open after the parser is disposed.
                using (CsvParser parser = new CsvParser(sr, CultureInfo.InvariantCulture, true))
                {
                    while (parser.Read())
                    {
                        string[] fields = parser.Record;
                        // The timestamp is only looked for in header lines, before the address
                        // row.
                        Match stamp = inRows ? Match.Empty : Regex.Match(fields[0], "Report Timestamp: (.+)");
                        if (inRows)
                        {
                            // The first row that fails to parse ends reading, and any rows after
                            // it are ignored.
                            if (!(v2 ? ParseRowData(fields) : ParseRow1xData(dataStart, fields)))
                            {
                                break;
                            }
                        }
                        else if (fields[0] == (v2 ? "Date" : "Time"))
                        {
                            // Data columns start at 4 in 2.x and at 3 in 1.x, the same indexes the
                            // row parsers loop from.
                            ParseAddressData(v2 ? 4 : 3, fields);
                            inRows = true;
                        }
                        else if (stamp.Success)
                        {
                            // If the text does not parse, TryParse sets dataStart to
                            // DateTime.MinValue, and that date is then used for every 1.x sample.
                            DateTime.TryParse(stamp.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dataStart);
                        }
                        else
                        {
                            // Only the first CSV field is passed, so a header value containing a
                            // comma is cut at the comma. The result is not needed here, because
                            // unrecognized lines are simply skipped.
                            ParseRRParameters(fields[0]);
                        }
                    }
                }
                // Reaching the address row is what makes the file count as this format, even if no
                // data rows follow it.
                _fileTypeCorrect = inRows;
                _format = v2 ? LSRFormatTypes.RoastReporter2xFormat : LSRFormatTypes.RoastReporter1xFormat;
            }
            catch (Exception ex)
            {
                LLog.AppLog.Error("Roast report could not be read", ex);
                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }
    }

  

    /// <summary>
    /// Class used to parse the Roaster reports with header info up to V1.4.x RR report.
    /// </summary>
    public class RoastReporter_v1_04 : RoastReporter2xBase
    {
        /// <summary>
        /// Only the stream is passed on to the base constructor.
        /// </summary>
        public RoastReporter_v1_04(Stream Stream2Open, string Path2Stream)
            : base(Stream2Open)
        {
        }

        /// <summary>
        /// Registers no tags: it replaces the discrete, integer and string sets and the timestamp
        /// list with empty ones. As a result, _allTags ends empty and timestamps from an earlier
        /// load are dropped. The real, warning, fault and configuration sets are left as they are.
        /// </summary>
        protected override void ConstructTags()
        {
            _discreteSignals = new Dictionary<string, ReportTag<bool>>();
            _ushortSignals = new Dictionary<string, ReportTag<int>>();
            _stringSignals = new Dictionary<string, ReportTag<string>>();
            _timeStamps = new List<DateTime>();
        }

        /// <summary>
        /// Reads with the 1.x layout and returns whether the address row was found.
        /// </summary>
        protected override bool FileTypeTestNLoad(StreamReader sr)
        {
            LoadReport(sr, false);
            return _fileTypeCorrect;
        }
    }
}

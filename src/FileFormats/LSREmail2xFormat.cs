/*
 * Reads a roaster CSV export row by row and turns each roasting row into time-stamped samples on
 * the signal tags that this class and its base class register. FileTypeTestNLoad first calls
 * LoadTags, then feeds each CSV record to ParseRowData until one is rejected, and then builds the
 * derived temperature and rate-of-rise signals. The file counts as this format only if that whole
 * sequence finishes without an exception. Raw integer columns are scaled to engineering units, and
 * a value out of range marks its signal invalid rather than dropping the row.
 */
using LoringLoggingStatic;
using roaster_core.InterfaceLibrary.DataAq;
using roaster_core.Models;
using System;
using System.Drawing;
using System.IO;

namespace roaster_core.FileFormats
{
    public class LSREmail2xFormat : LSREmailBaseFile
    {
        public const string TAGNAME_DEGCENABLED = "Deg C Enabled";
        public const string TAGNAME_BEANRORRECD = "Rec Bean RoR";
        public ReportTag<ValueAtDateTimePoint> RecordedBeanTempsRoR;
        public ReportTag<BoolAtDateTimePoint> DegreesCelsiusEnabled;

        public LSREmail2xFormat(Stream Stream2Open, string Path2Stream = null) : base(Stream2Open)
        {
        }

        /// <summary>
        /// Returns true and records the format only when tag setup, row parsing and the
        /// derived-signal step all succeed.
        /// </summary>
        protected override bool FileTypeTestNLoad(StreamReader sr)
        {
            // load the tags we'll be using in this file format
            try
            {
                // Must run before any row is parsed, because ParseRowData appends to the sample
                // lists of the tags created here.
                LoadTags();

                // extract the file data
                foreach (rowdata_2xformat rd in CSVHelperExtractRecords<rowdata_2xformat>(sr))
                {
                    // Parsing stops at the first row that returns false (a null record, a zero Id
                    // or a logged exception), and rows already added are kept.
                    if (!ParseRowData(rd))
                        break;
                }

                // Runs once all rows are loaded, and a false result rejects the file as this
                // format.
                if (!ExtractTemperatureAndBuildRoRSignals())
                    return false;

                _fileTypeCorrect = true;
                _format = LSRFormatTypes.LSREmail2xFormat;
                return _fileTypeCorrect;
            }
            catch (Exception)
            {
            }
            // Any exception thrown during tag setup, CSV extraction or signal building makes the
            // file count as not this format.
            return false;
        }

        /// <summary>
        /// Base tags are loaded first, then the two tags specific to this format are created and
        /// registered in AllSignals under their tag names.
        /// </summary>
        protected override void LoadTags()
        {
            // the base class will load its own tags
            base.LoadTags();

            //"Rec Bean RoR"
            //"H"
            RecordedBeanTempsRoR = new ReportTag<ValueAtDateTimePoint>("H", TAGNAME_BEANRORRECD, "Recorded Bean Temperature Rate of Rise Deg/Min", SignalArrayType.Temperature);
            RecordedBeanTempsRoR.LineColor = Color.FromArgb(0, 0, 255);
            RecordedBeanTempsRoR.HideTrend = true;
            AllSignals.Add(RecordedBeanTempsRoR.TagName, RecordedBeanTempsRoR);

            //"Deg C Enabled"
            //O
            DegreesCelsiusEnabled = new ReportTag<BoolAtDateTimePoint>("O", TAGNAME_DEGCENABLED, "Recorded temperatures are in degrees C.", SignalArrayType.Bool);
            DegreesCelsiusEnabled.LineColor = Color.FromArgb(255, 255, 0);
            DegreesCelsiusEnabled.HideTrend = true;
            AllSignals.Add(DegreesCelsiusEnabled.TagName, DegreesCelsiusEnabled);
        }



        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false to stop the caller's loop and true to continue, whether or not the row
        /// produced samples.
        /// </summary>
        public bool ParseRowData(rowdata_2xformat rd)
        {
            try
            {
                if (rd == null)
                    return false;

                // first is there data in the row?
                if (rd.Id == 0)// index, if there is not zero
                    return false;

                // Rows recorded while not roasting add no samples but return true, so later rows
                // are still read.
                if (rd.RoastingOnOff == 0)
                    return true;

                DateTime dt = rd.Time;

                // For example, 90 seconds becomes 1.5 minutes, which is passed with the row's
                // timestamp to ExtractRunningRoastTime.
                double RoastMinutes = rd.RoastTimeSeconds / 60.0;
                double RunningRoastTimeMinutes = ExtractRunningRoastTime(dt, RoastMinutes);
                // Temperatures arrive in tenths of a degree, so 4125 becomes 412.5. Because of |=,
                // one out-of-range value keeps the whole signal flagged invalid.
                double EndpointDouble = rd.EndPointTemperature / 10.0;
                EndPoints.DataInvalid |= !RangeIsValid(0.0, 900.0, EndpointDouble);
                // A raw value of 7500 becomes 75.0, which is then checked against the 0 to 100
                // range.
                double burnerPercentage = rd.BurnerPercentage / 100.0;
                BurnerCommands.DataInvalid |= !RangeIsValid(0.0, 100.0, burnerPercentage);
                double beanTempDouble = rd.BeanTemperature / 10.0; //  extract recorded temp
                BeanTemps.DataInvalid |= !RangeIsValid(0.0, 900.0, beanTempDouble);
                double beanTempRoRDouble = rd.BeanTemperatureRateOfRise / 10.0; //  extract recorded temp
                // Rate of rise can be negative, so only its magnitude is range-checked: -35
                // becomes -3.5 and 3.5 is checked.
                RecordedBeanTempsRoR.DataInvalid |= !RangeIsValid(0.0, 900.0, Math.Abs(beanTempRoRDouble));
                double baseLineDouble = rd.CurveTemperatureBaselineOrProfile / 10.0;
                BaselineTemps.DataInvalid |= !RangeIsValid(0.0, 900.0, baseLineDouble);
                double inletAirDouble = rd.InletAirTemperature / 10.0;
                InletAirs.DataInvalid |= !RangeIsValid(0.0, 900.0, inletAirDouble);
                double returnAirDouble = rd.ReturnAirTemperature / 10.0;
                ReturnAirs.DataInvalid |= !RangeIsValid(0.0, 900.0, returnAirDouble);
                // Reads the same column as the baseline, so both signals carry identical values.
                double profileSetpointDouble = rd.CurveTemperatureBaselineOrProfile / 10.0;
                ProfileSetpoints.DataInvalid |= !RangeIsValid(0.0, 900.0, profileSetpointDouble);
                double stackDouble = rd.StackTemperature / 10.0;
                StackTemps.DataInvalid |= !RangeIsValid(0.0, 1800.0, stackDouble);
                int cracked = rd.FirstCrackOnOff;
                IsCracked.DataInvalid |= _dataCorrupted || IsCracked.DataInvalid;
                // Mode 1, 2 or 3 sets exactly one of the three flags, and any other value leaves
                // all three false.
                int manualMode = rd.RoastMode_1_2_3 == 1 ? 1 : 0;
                int burnerMode = rd.RoastMode_1_2_3 == 2 ? 1 : 0;
                int profileMode = rd.RoastMode_1_2_3 == 3 ? 1 : 0;
                int roasting = rd.RoastingOnOff;
                int degC = rd.DegreesCelciusOnOff; // 0=deg F, 1=deg C

                // Every list gets exactly one entry per accepted row, which keeps each index
                // aligned with Times.
                Times.Add(dt); 
                RoastTimes.AllSamples.Add(RunningRoastTimeMinutes);
                EndPoints.AllSamples.Add(new ValueAtDateTimePoint(dt, EndpointDouble));
                BurnerCommands.AllSamples.Add(new ValueAtDateTimePoint(dt, burnerPercentage));
                BeanTemps.AllSamples.Add(new ValueAtDateTimePoint(dt, beanTempDouble));
                BaselineTemps.AllSamples.Add(new ValueAtDateTimePoint(dt, baseLineDouble));
                InletAirs.AllSamples.Add(new ValueAtDateTimePoint(dt, inletAirDouble));
                ReturnAirs.AllSamples.Add(new ValueAtDateTimePoint(dt, returnAirDouble));
                ProfileSetpoints.AllSamples.Add(new ValueAtDateTimePoint(dt, profileSetpointDouble));
                StackTemps.AllSamples.Add(new ValueAtDateTimePoint(dt, stackDouble));
                IsCracked.AllSamples.Add(new BoolAtDateTimePoint(dt, cracked != 0));
                IsManualMode.AllSamples.Add(new BoolAtDateTimePoint(dt, manualMode != 0));
                IsBurnerRecipeMode.AllSamples.Add(new BoolAtDateTimePoint(dt, burnerMode != 0));
                IsProfileMode.AllSamples.Add(new BoolAtDateTimePoint(dt, profileMode != 0));
                IsRoasting.AllSamples.Add(new BoolAtDateTimePoint(dt, roasting != 0));
                RecordedBeanTempsRoR.AllSamples.Add(new ValueAtDateTimePoint(dt, beanTempRoRDouble));
                DegreesCelsiusEnabled.AllSamples.Add(new BoolAtDateTimePoint(dt, degC != 0));
            }
            catch (Exception ex)
            {
                // The error is logged, and returning false ends the caller's loop at this row.
                LLog.AppLog.Error("ParseRowData", ex);
                return false;
            }
            return true;
        }
    } // end class LSREmail2xFormat
} // end namespace

using System;
using System.Globalization;
using System.IO;
using System.Linq;

using RalrinorLoggingStatic;
using CsvHelper;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// This is the 1.x EMAIL format - not the same as the Cropster or Email 2x formats.
    /// </summary>
    public class BeijerEmail1xFormat : LSREmailBaseFile
    {
        public BeijerEmail1xFormat(Stream Stream2Open, string Path2Stream) : base(Stream2Open) { }

        protected override bool FileTypeTestNLoad(StreamReader sr)
        {
            var csvConfig = new CsvHelper.Configuration.CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture) { HasHeaderRecord = false };
            csvConfig.BadDataFound += context => 
            {
                LLog.AppLog.Warn("Bad data found in CSV file: " + context.RawRecord);
            };
            csvConfig.MissingFieldFound += context =>
            {
                LLog.AppLog.Warn("Missing field found in CSV file:");
            };
            csvConfig.ReadingExceptionOccurred += ex => 
            {
                LLog.AppLog.Error("1x Email Parsing", ex.Exception);
                return false;
            };

            try
            {
                LoadTags();

                foreach (rowdata_1xformat row in CSVHelperExtractRecords<rowdata_1xformat>(sr))
                {
                    if (!ParseRowData(row))
                    {
                        // The first row that is null or fails to parse ends the read. Rows before
                        // it stay loaded and still feed the RoR step.
                        break; // bail early with what we have
                    }
                }
                // pull temperature data from pro file (based on BA1)
                if (!ExtractTemperatureAndBuildRoRSignals())
                {
                    // The file is rejected even though the rows parsed so far remain in the
                    // series.
                    return false; // short circuit
                }                

                // Reached only when rows and signals both succeed. Any exception above leaves the
                // flag as it was.
                _fileTypeCorrect = true;
                _format = LSRFilesBase.LSRFormatTypes.BeijerEmail1xFormat;

            }
            catch (Exception ex) { LLog.AppLog.Error("FileTypeTestNLoad", ex); }
            
            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Parse the roast data form the KP1R Roast CSV file. This file is the same format as the roasters
        /// "Grouped All Tag/Address" Email type, but IS NOT the same as the Beijer v2 Roasts Log Files.
        /// This file CANNOT be merged with native logged data.
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public bool ParseRowData(rowdata_1xformat rd)
        {
            // Returns false for a null row or any exception. All values are read before the first
            // sample is added, so a row that throws while building its timestamp adds nothing.
            try
            {
                if (rd == null) { return false; }

                DateTime date = rd.Date;

                var hour = rd.Time.Hour;
                var minute = rd.Time.Minute;
                var second = rd.Time.Second;

                // Instead of a Date Time Stamp, the grouped csv sends a Date and Time separately
                // Might want to refactor the grouped time stamp to three separate columns - Identical timestamp, but 99.9% redundant
                DateTime time = new DateTime(date.Year, date.Month, date.Day, hour, minute, second);

                // Seconds to minutes: 90 gives 1.5.
                double elapsedTimeMin = rd.RoastTimeSeconds / 60.0;

                double endPointTemperature_v2 = rd.EndPointTemperature;
                // The flag is sticky: one out-of-range sample marks the whole series invalid, but
                // the sample is still stored.
                EndPoints.DataInvalid |= !RangeIsValid(0, 900, endPointTemperature_v2); ;

                double drumSpeed_v2 = rd.BurnerPercentage;
                BurnerCommands.DataInvalid |= !RangeIsValid(0, 100, drumSpeed_v2);

                double beanTemperature_v2 = rd.BeanTemperature;
                BeanTemps.DataInvalid |= !RangeIsValid(0, 900, beanTemperature_v2);


                double inletTemp_v2 = rd.InletAirTemperature;
                InletAirs.DataInvalid |= !RangeIsValid(0, 900, inletTemp_v2);

                //Return Temperature
                double returnTemp_v2 = rd.ReturnAirTemperature;
                ReturnAirs.DataInvalid |= !RangeIsValid(0, 900, returnTemp_v2);

                //Drum Temperature
                double drumTempF_v2 = rd.StackTemperature;
                // The stack range is 0 to 1800, twice the other temperature limits.
                StackTemps.DataInvalid |= !RangeIsValid(0, 1800, drumTempF_v2);

                int roastingOnOff = rd.RoastingOnOff;

                double baselinetemp = rd.BaselineTemperature;

                double profileSetpoint = rd.ProfileSetpoint;
                ProfileSetpoints.DataInvalid |= !RangeIsValid(0, 900, profileSetpoint);

                BaselineTemps.DataInvalid |= !RangeIsValid(0, 900, baselinetemp);

                int firstCrack = rd.CrackOnOff;
                // This flag follows _dataCorrupted, not any check on the crack value.
                IsCracked.DataInvalid |= _dataCorrupted || IsCracked.DataInvalid;

                // Any nonzero mode value counts as on.
                int manualMode = rd.ManualMode != 0 ? 1 : 0;
                int BurnerMode = rd.BurnerMode != 0 ? 1 : 0;
                int ProfileMode = rd.ProfileMode != 0 ? 1 : 0;

                // Every series gets one entry per row in the same order, so an index means the
                // same row in each.
                Times.Add(time);
                RoastTimes.AllSamples.Add(elapsedTimeMin);
                EndPoints.AllSamples.Add(new ValueAtDateTimePoint(time, endPointTemperature_v2));
                BurnerCommands.AllSamples.Add(new ValueAtDateTimePoint(time, drumSpeed_v2));
                BeanTemps.AllSamples.Add(new ValueAtDateTimePoint(time, beanTemperature_v2));
                BaselineTemps.AllSamples.Add(new ValueAtDateTimePoint(time, baselinetemp));
                InletAirs.AllSamples.Add(new ValueAtDateTimePoint(time, inletTemp_v2));
                ReturnAirs.AllSamples.Add(new ValueAtDateTimePoint(time, returnTemp_v2));
                ProfileSetpoints.AllSamples.Add(new ValueAtDateTimePoint(time, profileSetpoint));
                StackTemps.AllSamples.Add(new ValueAtDateTimePoint(time, drumTempF_v2));
                IsCracked.AllSamples.Add(new BoolAtDateTimePoint(time, firstCrack != 0));
                IsManualMode.AllSamples.Add(new BoolAtDateTimePoint(time, manualMode != 0));
                IsBurnerRecipeMode.AllSamples.Add(new BoolAtDateTimePoint(time, BurnerMode != 0));
                IsProfileMode.AllSamples.Add(new BoolAtDateTimePoint(time, ProfileMode != 0));
                IsRoasting.AllSamples.Add(new BoolAtDateTimePoint(time, roastingOnOff != 0));
            }
            catch (Exception ex)
            {
                LLog.AppLog.Error("ParseRowData", ex);
                return false;
            }

            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using roaster_core.InterfaceLibrary.DataAq;
using roaster_core.Models;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Base of the emailed roast logs (1.x and 2.x): the signals both generations record, one sample
    /// per kept row, and the bean temperature rate of rise computed from them once the rows are read.
    /// </summary>
    public abstract class LSREmailBaseFile : LSRFilesBase
    {
        protected bool _dataCorrupted = false;
        private DateTime? _roastStart;
        private double _lastRoastMinutes;

        public List<DateTime> Times { get; } = new List<DateTime>();
        public SignalTrends AllSignals { get; } = new SignalTrends();
        public ReportTag<double> RoastTimes;
        public ReportTag<ValueAtDateTimePoint> EndPoints, BurnerCommands, BeanTemps, BaselineTemps, InletAirs, ReturnAirs,
            ProfileSetpoints, StackTemps, BeanTempsRoR, BeanTempsRawRoR;
        public ReportTag<BoolAtDateTimePoint> IsCracked, IsManualMode, IsBurnerRecipeMode, IsProfileMode, IsRoasting;

        public LSREmailBaseFile(Stream Stream2Open) : base(Stream2Open)
        {
        }

        /// <summary>
        /// Creates the common signals; the address is the 2.x email column.
        /// </summary>
        protected virtual void LoadTags()
        {
            RoastTimes = new ReportTag<double>("D", "Roast Time", "Running roast time in minutes", SignalArrayType.Minutes);
            EndPoints = AddAnalog("E", "End Point", "End of roast temperature", Color.DarkOrange);
            BurnerCommands = AddAnalog("F", "Burner", "Burner command %", Color.Magenta, SignalArrayType.Percent);
            BurnerCommands.IsPercent = true;
            BeanTemps = AddAnalog("G", "Bean Temp", "Bean temperature", Color.FromArgb(0, 213, 0));
            InletAirs = AddAnalog("I", "Inlet Air", "Inlet air temperature", Color.FromArgb(255, 128, 64));
            ReturnAirs = AddAnalog("J", "Return Air", "Return air temperature", Color.Yellow);
            StackTemps = AddAnalog("K", "Stack Temp", "Stack temperature", Color.FromArgb(255, 0, 0));
            BaselineTemps = AddAnalog("L", "Baseline", "Baseline curve temperature", Color.Gray);
            ProfileSetpoints = AddAnalog("L", "Profile Setpoint", "Profile setpoint temperature", Color.LightGray);
            BeanTempsRoR = AddAnalog("", "Bean RoR", "Bean temperature rate of rise Deg/Min (smoothed)", Color.Cyan, SignalArrayType.DeltaTemperature);
            BeanTempsRoR.IsRoR = true;
            BeanTempsRawRoR = AddAnalog("", "Bean Raw RoR", "Bean temperature rate of rise Deg/Min (unsmoothed)", Color.DarkCyan, SignalArrayType.DeltaTemperature);
            BeanTempsRawRoR.IsRoR = BeanTempsRawRoR.HideTrend = true;
            IsRoasting = AddDigital("C", "Roasting", "Roasting on/off");
            IsManualMode = AddDigital("N", "Manual Mode", "Manual roast mode");
            IsBurnerRecipeMode = AddDigital("N", "Burner Mode", "Burner recipe roast mode");
            IsProfileMode = AddDigital("N", "Profile Mode", "Profile roast mode");
            IsCracked = AddDigital("Q", "First Crack", "First crack on/off");
        }

        private ReportTag<ValueAtDateTimePoint> AddAnalog(string column, string name, string description, Color color,
            SignalArrayType sat = SignalArrayType.Temperature)
        {
            var tag = new ReportTag<ValueAtDateTimePoint>(column, name, description, sat) { LineColor = color };
            AllSignals.Add(tag.TagName, tag);
            return tag;
        }

        private ReportTag<BoolAtDateTimePoint> AddDigital(string column, string name, string description)
        {
            var tag = new ReportTag<BoolAtDateTimePoint>(column, name, description, SignalArrayType.Bool) { HideTrend = true };
            AllSignals.Add(tag.TagName, tag);
            return tag;
        }

        /// <summary>
        /// Rows bound by column position, no header; a row that does not convert is skipped, and
        /// malformed CSV marks the data as corrupted. The reader (and so the stream) stays open for
        /// the next format test.
        /// </summary>
        protected List<T> CSVHelperExtractRecords<T>(StreamReader sr)
        {
            var config = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HasHeaderRecord = false,
                BadDataFound = args => _dataCorrupted = true,
                ReadingExceptionOccurred = args => false,
            };
            using (var csv = new CsvReader(sr, config, true))
            {
                return csv.GetRecords<T>().ToList();
            }
        }

        /// <summary>
        /// Bean rate of rise, smoothed and raw, from the loaded bean temperatures through
        /// RoastAnalytics. False when there are too few samples (it needs 5) or no curve results.
        /// </summary>
        protected bool ExtractTemperatureAndBuildRoRSignals()
        {
            if (BeanTemps.AllSamples.Count < 5)
            {
                return false;
            }

            RoRSet rors = RoastAnalytics.ProcessRoR(BeanTemps.AllSamples);
            if (rors == null)
            {
                return false;
            }

            BeanTempsRoR.AllSamples.AddRange(rors.RoRTrend);
            BeanTempsRawRoR.AllSamples.AddRange(rors.RoRRawTrend);
            BeanTempsRoR.DataInvalid = BeanTempsRawRoR.DataInvalid = BeanTemps.DataInvalid;
            return true;
        }

        /// <summary>
        /// Minutes since the roast start on the sample clock. The start is taken from the
        /// controller's roast time at the first row, and again whenever that time restarts.
        /// </summary>
        protected double ExtractRunningRoastTime(DateTime time, double roastMinutes)
        {
            if (!_roastStart.HasValue || roastMinutes < _lastRoastMinutes)
            {
                _roastStart = time.AddMinutes(-roastMinutes);
            }
            _lastRoastMinutes = roastMinutes;
            return (time - _roastStart.Value).TotalMinutes;
        }

        protected bool RangeIsValid(double min, double max, double value)
        {
            return value >= min && value <= max;
        }
    }
}

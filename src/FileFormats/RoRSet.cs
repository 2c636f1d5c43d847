/*
 * Holds rate-of-rise curves as parallel lists of time offsets in minutes and temperatures, in raw
 * and processed forms. Setting StartTime turns them into timestamped trends: each offset is added
 * to StartTime and paired with the temperature at the same index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace roaster_core.FileFormats
{
    public class RoRSet
    {
        private DateTime? _startTime = null;
        public List<double> RawTempCurve { get; set; }
        public List<double> RawTimeCurve { get; set; }

        public List<double> TempCurve { get; set; }
        public List<double> TimeCurve { get; set; }

        public DateTime? StartTime
        {
            get
            {
                return _startTime;
            }

            set
            {
                // Assigning the same start time again, or null when it is already null, leaves the
                // trends untouched.
                if (_startTime == value)
                {
                    //  No change, so don't do anything.
                    return;
                }

                _startTime = value;

                // Trends are rebuilt only when a start time is present, so clearing it to null
                // keeps the previous trends. The curve lists must already be set, and each
                // temperature list must be at least as long as its time list; e.g. TimeCurve [0,
                // 0.5] with a start of 10:00 gives points at 10:00 and 10:00:30.
                if (_startTime.HasValue)
                {
                    RoRTrend = TimeCurve.Select((t,i) => new ValueAtDateTimePoint(StartTime.Value.AddMinutes(t), TempCurve[i])).ToList();
                    RoRRawTrend = RawTimeCurve.Select((t, i) => new ValueAtDateTimePoint(StartTime.Value.AddMinutes(t), RawTempCurve[i])).ToList();
                }
            }
        }

        public List<ValueAtDateTimePoint> RoRTrend { get; set; }
        public List<ValueAtDateTimePoint> RoRRawTrend { get; set; }
        

        public RoRSet()
        {
        }

    }
}

/*
 * Holds one timestamped boolean sample that raises change notifications and orders by time. Both
 * setters notify only on a real change and ignore writes made from inside their own notification,
 * while the Refresh methods raise the same events unconditionally. Comparison and the < and >
 * operators look only at Time.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Provides a bool value at a DateTime point
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BoolAtDateTimePoint : IComparable<BoolAtDateTimePoint>, INotifyPropertyChanged
    {
        private bool _resultValue;
        private DateTime _time;

        public event DateChangedEventHandler TimeChanged;

        public event BoolChangedEventHandler ResultValueChanged;

        //event for Editing fields
        public event PropertyChangedEventHandler PropertyChanged;

        bool _updatingTime { get; set; }

        bool _updatingResultValue { get; set; }

        public bool ResultValue
        {
            get { return _resultValue; }
            // The flag makes a handler that writes ResultValue back during notification a no-op,
            // so the write neither changes the value nor recurses. PropertyChanged fires before
            // ResultValueChanged.
            set { if (_updatingResultValue || _resultValue == value) { return; } _updatingResultValue = true; _resultValue = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ResultValue")); ResultValueChanged?.Invoke(value); _updatingResultValue = false; }
        }
        /// <summary>
        /// These raise the events even when nothing has changed, for listeners that need to re-read
        /// the current value.
        /// </summary>
        public void RefreshResultValue() { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ResultValue")); ResultValueChanged?.Invoke(this._resultValue); }
        public void RefreshTime() { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Time")); TimeChanged?.Invoke(this._time); }

        public DateTime Time
        {
            get { return _time; }
            set { if (_updatingTime || _time == value) { return; } _updatingTime = true; _time = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Time")); TimeChanged?.Invoke(value); _updatingTime = false; }
        }

        public BoolAtDateTimePoint()
        {
            // Both assignments equal the field defaults, so the setters return early and raise
            // nothing.
            ResultValue = false;
            Time = DateTime.MinValue;
        }

        public BoolAtDateTimePoint(DateTime time, bool boolvalue)
        {
            ResultValue = boolvalue;
            Time = time;
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }

        public bool Matches(BoolAtDateTimePoint other)
        {
            // Unlike CompareTo, this throws when other is null, and both time and value must
            // match.
            return (other.Time == Time && other.ResultValue == ResultValue);
        }

        public override string ToString()
        {
            return String.Format("{0}, {1}", Time, ResultValue);
        }

        public static bool operator >(BoolAtDateTimePoint t1, BoolAtDateTimePoint t2)
        {
            return t1.Time > t2.Time;
        }

        public static bool operator <(BoolAtDateTimePoint t1, BoolAtDateTimePoint tw)
        {
            return t1.Time < tw.Time;
        }

        public int CompareTo(BoolAtDateTimePoint other)
        {
            // A null other sorts first, so any instance compares greater than null.
            if (other == null)
            {
                return 1;
            }
            return Time.CompareTo(other.Time);
        }
    }
}

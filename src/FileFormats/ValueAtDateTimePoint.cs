/*
 * Represents one value taken at a wall-clock moment, raising PropertyChanged and a typed event
 * when its value or time changes. Setters skip the write when the new value equals the stored one,
 * and use flags to ignore a write issued from inside their own notifications. Points order by Time
 * alone through CompareTo and the > and < operators, while Matches also requires equal values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace roaster_core.FileFormats
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ValueAtDateTimePoint : IComparable<ValueAtDateTimePoint>, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Reentrancy guards: while a setter is notifying, a handler that writes the same property
        /// is ignored, so the first assignment's value stays and no notification loop starts.
        /// </summary>
        private bool _updatingTime { get; set; } = false;
        private bool _updatingResultValue { get; set; } = false;

        private double _resultValue;
        public double ResultValue 
        { 
            get { return _resultValue; }
            set
            {
                if (_updatingResultValue || _resultValue == value)
                {
                    return;
                }

                _updatingResultValue = true;
                _resultValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ResultValue)));
                ResultValueChanged?.Invoke(value);
                _updatingResultValue = false;
            }
        }

        /// <summary>
        /// Manually refresh and update the ResultValue property and ResultValueChanged event.
        /// </summary>
        public void RefreshResultValue()
        {
                // Raises both notifications with the current value even when nothing changed, for
                // listeners that need to resync.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ResultValue)));
                ResultValueChanged?.Invoke(_resultValue);
        }

        /// <summary>
        /// Write-only alias; assigning it goes through ResultValue with the same change check and
        /// events.
        /// </summary>
        public double Temperature { set { ResultValue = value; } }

        public event ValueChangedEventHandler ResultValueChanged;

        /// <summary>
        /// Manually refresh and update the Time property and TimeChanged event.
        /// </summary>
        public void RefreshTime()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Time)));
            TimeChanged?.Invoke(_time);
        }

        private DateTime _time;
        public DateTime Time
        {
            get { return _time; }
            set
            {
                if (_updatingTime || _time == value)
                {
                    return;
                }

                _updatingTime = true;
                _time = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Time)));
                TimeChanged?.Invoke(value);
                _updatingTime = false;
            }
        }
        public event DateChangedEventHandler TimeChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both fields already hold these defaults, so the equality checks make these assignments
        /// raise no events.
        /// </summary>
        public ValueAtDateTimePoint()
        {
            ResultValue = 0;
            Time = DateTime.MinValue;
        }

        public ValueAtDateTimePoint(DateTime time, double temp)
        {
            ResultValue = temp;
            Time = time;
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }

        public bool Matches(ValueAtDateTimePoint other)
        {
            // Exact comparison: a time differing by one tick or a value differing in its last bit
            // does not match.
            return (other.Time == this.Time && other.ResultValue == this.ResultValue);
        }

        public string TemperatureFormat()
        {
            // The "u" specifier prints a sortable year-month-day hour:minute:second form ending in
            // Z; it formats the stored value as is, without converting it to UTC.
            return $"{Time:u}, {LSRBeijeriXCFLib.Globals.LCE.FormatTempWUnits(ResultValue)}";
        }

        public override string ToString()
        {
            return $"{Time}, {ResultValue}";
        }

        /// <summary>
        /// Only Time is compared, so two points at the same moment with different values are
        /// neither greater nor less.
        /// </summary>
        public static bool operator > (ValueAtDateTimePoint t1, ValueAtDateTimePoint t2)
        {
            return t1.Time > t2.Time;
        }

        public static bool operator <(ValueAtDateTimePoint t1, ValueAtDateTimePoint tw)
        {
            return t1.Time < tw.Time;
        }

        #region IComparable implementation

        public int CompareTo(ValueAtDateTimePoint other)
        {
            // Only > and < are overloaded, so this is a reference check; any point compares
            // greater than null, so nulls sort first in ascending order.
            if (other == null)
            {
                return 1;
            }

            return this.Time.CompareTo(other.Time);
        }

        #endregion
    }
}

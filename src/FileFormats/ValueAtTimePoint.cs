/*
 * Models a value at a time held as a double, with change notification, ordering by time, exact and
 * tolerant matching, and time shifting. The generic base takes its own derived type as its type
 * parameter, so CompareTo, Set, the matching methods and the + and - operators accept and return
 * that concrete type. ValueAtTimePoint is the concrete type and only forwards constructors. Time
 * is treated as minutes when converted to a TimeSpan.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Concrete point type; its (double, double) constructor is also the one the base operators
    /// look up by reflection.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ValueAtTimePoint : ValueAtTimePointBase<ValueAtTimePoint>, IComparable<ValueAtTimePoint>, INotifyPropertyChanged
    {
        public ValueAtTimePoint() : base()
        {}

        public ValueAtTimePoint(double time, double temp) : base(time,temp)
        {
        }
    }

    /// <summary>
    /// The constraint T : ValueAtTimePointBase&lt;T&gt; lets members typed T read Time and
    /// ResultValue. A derived T needs a public constructor taking time and value as two doubles for
    /// the + and - operators to work.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ValueAtTimePointBase<T> : IComparable<T>, INotifyPropertyChanged where T : ValueAtTimePointBase<T>
    {
        private double _resultValue;
        public double ResultValue 
        { 
            get { return _resultValue; }
            set
            {
                // The flag drops a write made from inside this setter's own handlers, and the
                // equality check drops a write that changes nothing; NaN never equals itself, so
                // assigning NaN notifies every time.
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
        /// Write-only alias; assigning it goes through ResultValue with the same checks and events.
        /// </summary>
        public double Temperature { set { ResultValue = value; } }

        private double _time;
        public double Time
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

        /// <summary>
        /// Virtual so a derived type can copy more state; the base copies only time and value.
        /// </summary>
        public virtual void Set(T newPoint)
        {
            Set(newPoint.Time, newPoint.ResultValue);
        }

        public void Set(double time, double temp)
        {
            // Value is assigned before time, so TimeChanged handlers already see the new value;
            // each assignment raises its own events only if it changed.
            ResultValue = temp;
            Time = time;
        }

        #region ValueAtTimePointBase
        public ValueAtTimePointBase()
        {
            // Backing fields already start at zero, so these assignments raise nothing.
            ResultValue = 0;
            Time = 0;
        }

        public ValueAtTimePointBase(double time, double temp)
        {
            ResultValue = temp;
            Time = time;
        }

        private bool _updatingResultValue { get; set; } = false;
        private bool _updatingTime { get; set; } = false;
        #endregion

        #region INotifyPropertyChanged Interface

        public event PropertyChangedEventHandler PropertyChanged;
        public event ValueChangedEventHandler ResultValueChanged;
        public event ValueChangedEventHandler TimeChanged;

        #endregion

        #region IComparable Interface

        /// <summary>
        /// T is a reference type, so the null check compares references; points with equal Time
        /// return 0 whatever their values.
        /// </summary>
        public int CompareTo(T other)
        {
            //  Oddball, but it seems you return 1 if the input is null.
            if (other == null)
            {
                return 1;
            }

            return this.Time.CompareTo(other.Time);
        }
        #endregion

        /// <summary>
        /// Converts Time in minutes to a TimeSpan, e.g. 2.5 gives 2 minutes 30 seconds. NaN and
        /// infinities map to zero, and values beyond plus or minus 1e7 minutes are clamped to that
        /// bound, which stays well inside the range TimeSpan.FromMinutes accepts instead of letting
        /// it throw.
        /// </summary>
        public TimeSpan GetTimeSpan()
        {
            if (Double.IsNaN(Time) || Double.IsInfinity(Time))
            {
                return TimeSpan.Zero;
            }
            if (Time > 1e7)
            {
                return TimeSpan.FromMinutes(1e7);
            }
            if (Time < -1e7)
            {
                return TimeSpan.FromMinutes(-1e7);
            }

            return TimeSpan.FromMinutes(Time);
        }

        public bool MatchesTimeNValue(T other)
        {
            return (other.Time == this.Time && other.ResultValue == this.ResultValue);
        }

        /// <summary>
        /// Time and value must each differ by strictly less than 0.1; e.g. (5.0, 200.0) and (5.05,
        /// 200.08) match, but (5.0, 200.0) and (5.2, 200.0) do not.
        /// </summary>
        public bool IsApproximatelyTimeNValue(T other)
        {
            return (Math.Abs(other.Time - this.Time) < 0.1 && Math.Abs(other.ResultValue - this.ResultValue) < 0.1);
        }

        /// <summary>
        /// Manually refresh and update the ResultValue property and ResultValueChanged event.
        /// </summary>
        public void RefreshResultValue()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ResultValue)));
            ResultValueChanged?.Invoke(_resultValue);
        }

        /// <summary>
        /// Manually refresh and update the Time property and TimeChanged event.
        /// </summary>
        public void RefreshTime()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Time)));
            TimeChanged?.Invoke(_time);
        }

        public string TemperatureFormat()
        {
            return LSRBeijeriXCFLib.Globals.LCE.ToTimeStringmmss(Time) + ", " + LSRBeijeriXCFLib.Globals.LCE.FormatTempWUnits(ResultValue);
        }

        public override string ToString()
        {
            return $"{Time}, {ResultValue}";
        }

        protected string GetDebuggerDisplay()
        {
            return ToString();
        }

        /// <summary>
        /// Builds a new T by reflection with Time shifted and ResultValue kept, leaving t1
        /// unchanged; e.g. (3.0, 200) - 1.5 yields (1.5, 200). A T without a public (double,
        /// double) constructor makes Activator.CreateInstance throw.
        /// </summary>
        public static T operator -(ValueAtTimePointBase<T> t1, double Time2Subtract)
        {
            return (T) Activator.CreateInstance(typeof(T), new object[] { t1.Time - Time2Subtract, t1.ResultValue });
        }
        
        /// <summary>
        /// Works the same as subtraction with the offset added, e.g. (3.0, 200) + 1.5 yields (4.5,
        /// 200).
        /// </summary>
        public static T operator+(ValueAtTimePointBase<T> t1, double Time2Add)
        {
            return (T)Activator.CreateInstance(typeof(T), new object[] { t1.Time + Time2Add, t1.ResultValue });
        }
    }
}

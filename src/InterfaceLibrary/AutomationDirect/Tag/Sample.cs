/*
 * Holds one value of type T with the UTC time it was created, or a caller-supplied time so several
 * samples can share one timestamp. The Recorded flag always starts false and is left for callers
 * to set.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Tag
{
    public class Sample<T>
    {
        private readonly DateTime _timeStamp;
        private T _value;
        public bool Recorded { get; set; }

        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public Sample(T Value)
        {
            Recorded = false;
            _timeStamp = DateTime.UtcNow;
            _value = Value;
        }

        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
        public override string ToString()
        {
            // Throws if T is a reference type and the stored value is null.
            return _value.ToString();
        }

        public DateTime TimeStamp { get => _timeStamp; }

        public Sample(T Value, DateTime CommonDate)
        {
            Recorded = false;
            _timeStamp = CommonDate;
            _value = Value;
        }
    }

}

/*
 * Represents a report column as a signal array whose values come from logged text rather than a
 * live read. Parse turns one logged field into T through ParseObject, which picks a branch by T's
 * runtime type and throws FormatException on bad text or an unsupported T. Refresh is overridden
 * with an empty body.
 */
using System;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus;
using roaster_core.InterfaceLibrary.DataAq;


namespace roaster_core.Models
{
    public class ReportTag<T> : SignalArray<T> where T : IComparable<T>
    {
        public ReportTag(
            string PLCAddres, string NewTagName, string NewCommonName, SignalArrayType sat = SignalArrayType.Double)
            : base(PLCAddres, NewTagName, NewCommonName, sat)
        {
        }

        /// <summary>
        /// Shallow copy of the tag.
        /// </summary>
        /// <returns></returns>
        public object ShallowCopy()
        {
            // MemberwiseClone copies fields one by one, so reference-type fields stay shared
            // between the copy and the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Parses a logged field into the tag's value type.
        /// </summary>
        public T Parse(string ObjectString) => (T)ParseObject(ObjectString);

        private object ParseObject(string ObjectString)
        {
            Type type = typeof(T);
            if (type == typeof(bool))
            {
                // Integer text is tried first so logged 0/1 values work: "0" gives false and any
                // other integer, such as "2" or "-1", gives true; only after that are "True" or
                // "false" words accepted.
                if (int.TryParse(ObjectString, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture, out int readValInt))
                {
                    return readValInt != 0;
                }
                else if (bool.TryParse(ObjectString, out bool readVal))
                {
                    return (readVal);
                }
                else
                {
                    throw new FormatException("bool string is of wrong format");
                }
            }
            else if (type == typeof(int))
            {
                if (int.TryParse(ObjectString, System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture, out int readVal))
                {
                    return (readVal);
                }
                else
                {
                    throw new FormatException("ushort/int string is of wrong format");
                }
            }
            else if (type == typeof(double))
            {
                // Invariant culture with NumberStyles.Float means "3.5" parses as 3.5 whatever the
                // machine locale, while text with a thousands separator such as "1,000.5" is
                // rejected.
                if (double.TryParse(ObjectString, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out double readVal))
                {
                    return (readVal);
                }
                else
                {
                    throw new FormatException("double string is of wrong format");
                }
            }
            else if (type == typeof(string))
            {
                // Text is only trimmed, and a null input throws NullReferenceException here rather
                // than FormatException.
                return ObjectString.Trim();
            }
            else
            {
                // Any other T, such as float or ushort, ends here even for well-formed text.
                throw new FormatException("parse string is of wrong format");
            }
        }

        /// <summary>
        /// The empty body means Refresh performs no read for this tag type.
        /// </summary>
        public override void Refresh()
        {
        }
    }
}

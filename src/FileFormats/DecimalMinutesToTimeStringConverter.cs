/*
 * Turns a double holding decimal minutes into an "mm:ss" string for the component-model conversion
 * machinery, by the same steps in ConvertFrom and ConvertTo; any other source or target type goes
 * to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace roaster_core.FileFormats
{
    public class DecimalMinutesToTimeStringConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(double))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is double)
            {
                var time_tmp = (double)value;
                // The cast truncates toward zero, so the whole minutes stay and the fraction
                // becomes seconds: 2.75 gives 2, then 0.75 × 60 = 45, shown as "02:45".
                var minutes = (int)time_tmp;
                var seconds = (int)((time_tmp - minutes) * 60);
                // D2 pads to at least two digits but never cuts, so 125.5 shows as "125:30";
                // seconds are truncated, not rounded.
                return string.Format("{0:D2}:{1:D2}", minutes, seconds);
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if ((destinationType == typeof(string)) && (value is double))
            {
                var time_tmp = (double)value;
                var minutes = (int)time_tmp;
                var seconds = (int)((time_tmp - minutes) * 60);
                return string.Format("{0:D2}:{1:D2}", minutes, seconds);
            }
            return base.ConvertTo(context, culture, value, destinationType);

        }
    }
}

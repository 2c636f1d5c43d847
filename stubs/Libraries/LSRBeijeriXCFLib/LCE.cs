// Stand-in for the maker's config/recipe file library (LSRBeijeriXCFLib), which no registry serves:
// its unit and time conversions. Controller values are tenths (degrees F, pounds); results stay in F and lbs.
using System;
using System.Globalization;

namespace LSRBeijeriXCFLib.Globals
{
    public static class LCE
    {
        public static double Celsius(this double degF)
        {
            return (degF - 32.0) * 5.0 / 9.0;
        }

        public static double Fahrenheit(this double degC)
        {
            return degC * 1.8 + 32.0;
        }

        /// <summary>
        /// Temperature registers are signed: 65298 is -238.0 F.
        /// </summary>
        public static double ConvertLSRTemp(ushort tenthsF)
        {
            return (short)tenthsF / 10.0;
        }

        /// <summary>
        /// A difference (offset, rate of rise): no 32 degree shift.
        /// </summary>
        public static double ConvertDeltaLSRTemp(ushort tenthsF)
        {
            return ConvertDeltaTemp((short)tenthsF / 10.0);
        }

        public static double ConvertDeltaTemp(double deltaF)
        {
            return deltaF;
        }

        public static double ConvertLSRMass(ushort tenthsLbs)
        {
            return tenthsLbs / 10.0;
        }

        public static string FormatTempWUnits(double degF)
        {
            return degF.ToString("0.0", CultureInfo.InvariantCulture) + " °F";
        }

        /// <summary>
        /// 9.5 minutes gives "09:30"; minutes past 59 are kept ("75:00").
        /// </summary>
        public static string ToTimeStringmmss(double minutes)
        {
            int seconds = (int)Math.Round(minutes * 60.0);
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// "09:30" gives 9.5; text that is not "mm:ss" gives 0.
        /// </summary>
        public static double ToTimeMinutes(string mmss)
        {
            string[] parts = (mmss ?? "").Trim().Trim('"').Split(':');
            if (parts.Length == 2
                && int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int minutes)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
            {
                return minutes + seconds / 60.0;
            }
            return 0;
        }
    }
}

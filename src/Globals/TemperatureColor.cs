/*
 * Maps a Fahrenheit bean temperature to a display colour by linear interpolation between eleven
 * fixed colour points. The static constructor splits each point's colour into red, green and blue
 * tables and builds one MathNet LinearSpline per channel. BeanTempColorDegF evaluates all three
 * splines and reassembles the colour.
 */
using MathNet.Numerics.Interpolation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace roaster_core.Globals
{
    public static class TemperatureColor
    {

        static TemperatureColor()
        {
            #region SetupDictionarys
            // Keys must stay ascending, because InterpolateSorted expects sorted x values and the
            // Keys and Values arrays follow the dictionary's enumeration order. Only the R, G and
            // B parts of each colour are used.
            TempColorSpectrum = new Dictionary<double, Color>
            {
                {0, Color.FromArgb( 9605470) },
                {75, Color.FromArgb( 9605470) },
                {270, Color.FromArgb( 13485186) },
                {327, Color.FromArgb( 12689213) },
                {345, Color.FromArgb( 13146941) },
                {370, Color.FromArgb( 10252062) },
                {426, Color.FromArgb( 6112284) },
                {454, Color.FromArgb( 4798504) },
                {474, Color.FromArgb( 3026730) },
                {486, Color.FromArgb( 1184274) },
                {497, Color.FromArgb( 12718610) }
            };

            _redValues = new Dictionary<double, double>();
            _greenValues = new Dictionary<double, double>();
            _blueValues = new Dictionary<double, double>();

            foreach (KeyValuePair<double, Color> item in TempColorSpectrum)
            {
                _redValues.Add(item.Key, item.Value.R);
                _greenValues.Add(item.Key, item.Value.G);
                _blueValues.Add(item.Key, item.Value.B);
            }
            #endregion
            _redlinear = LinearSpline.InterpolateSorted(_redValues.Keys.ToArray(), _redValues.Values.ToArray());
            _greenlinear = LinearSpline.InterpolateSorted(_greenValues.Keys.ToArray(), _greenValues.Values.ToArray());
            _bluelinear = LinearSpline.InterpolateSorted(_blueValues.Keys.ToArray(), _blueValues.Values.ToArray());
        }

        private static Dictionary<double, Color> TempColorSpectrum { get; set; }
        private static Dictionary<double, double> _redValues { get; set; }
        private static Dictionary<double, double> _greenValues { get; set; }
        private static Dictionary<double, double> _blueValues { get; set; }
        private static LinearSpline _redlinear;
        private static LinearSpline _greenlinear;
        private static LinearSpline _bluelinear;

        /// <summary>
        /// Only temperatures strictly between 0 and 600 are interpolated; everything else gives
        /// White. The colour is constant from 0 to 75, and 400 lies 30/56 of the way from the 370
        /// point to the 426 point in each channel. Above 497 the last segment is extended, then
        /// each channel is clamped to 0..255 before Convert.ToByte rounds it.
        /// </summary>
        public static Color BeanTempColorDegF(double DegF)
        {
            if (DegF < 600 && DegF > 0)
            {
                byte Red = Convert.ToByte(Math.Min(Math.Max(_redlinear.Interpolate(DegF), 0), 255));
                byte Green = Convert.ToByte(Math.Min(Math.Max(_greenlinear.Interpolate(DegF), 0), 255));
                byte Blue = Convert.ToByte(Math.Min(Math.Max(_bluelinear.Interpolate(DegF), 0), 255));

                return Color.FromArgb(Red, Green, Blue);
            }
            else
            {
                return Color.White;
            }

        }

    }
}

/*
 * Derives RoR curves from a roast's temperature samples and finds the tap point on them. The
 * constructor keeps the leading run of samples above 10 and places them on a 0.1-minute grid. It
 * then runs ProcessRoR, which returns a smoothed curve starting at the tap and a raw trapezoidal
 * derivative over the whole input. A natural cubic spline over the raw curve backs the
 * interpolation, slope and root-finding methods. All instance state is filled once at
 * construction; afterwards AdjustRorTime rewrites only the processed time curve, in place.
 */
using LoringLoggingStatic;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics.RootFinding;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace roaster_core.FileFormats
{
    public class RoastAnalytics
    {
        /// <summary>
        /// Spline over the raw RoR curve; it stays null when construction stops early, and the
        /// Points* methods then return 0.
        /// </summary>
        private MathNet.Numerics.Interpolation.CubicSpline _derivitiveApprox;
        private List<double> _tempsInDegrees = new List<double>();
        private List<double> _timeInMinutes;
        private const int RORPOINTS2CUT = 0;

        private List<double> _rorRawTimeCurve = new List<double>();
        private List<double> _rorRawTempCurve = new List<double>();
        private List<double> _rorOutputTimeCurve = new List<double>();
        private List<double> _rorOutputTempCurve = new List<double>();

        private const double RAW_DERIV_STEP = 0.05;

        private const int SUBSAMPLE = 3;

        public RoastAnalytics(List<double> tempsInDegrees)
        {
            // Keeps only the leading samples above 10 and drops everything from the first value at
            // or below 10, so [200, 190, 5, 180] keeps two samples.
            _tempsInDegrees.AddRange(tempsInDegrees.GetRange(0, CountNonZero(tempsInDegrees)));
            CommonConstruction();
        }

        private void CommonConstruction()
        {
            if (_tempsInDegrees == null || _tempsInDegrees.Count == 0)
            {
                LLog.AppLog.Error("RoastAnalytics: No data to process RoR.");
                return;
            }

            // Times are built before the five-point check, so _timeInMinutes is set for any
            // non-empty input.
            _timeInMinutes = MakeTimeArray(_tempsInDegrees.Count);

            if (_tempsInDegrees.Count < 5)
            {
                LLog.AppLog.Error("RoastAnalytics: Not enough data to process RoR. Need at least 5 points.");
                return;
            }

            // A null result leaves all four curves as empty lists and the spline null.
            var rors = ProcessRoR(_timeInMinutes, _tempsInDegrees);
            if (rors == null)
            {
                return;
            }
            _rorOutputTimeCurve = rors.TimeCurve;
            _rorOutputTempCurve = rors.TempCurve;
            _rorRawTimeCurve = rors.RawTimeCurve;
            _rorRawTempCurve = rors.RawTempCurve;
            // The RoR over the whole roast, for the tap search below (the processed curve starts at
            // the tap, and a spline extrapolated before it can find a false root).
            _derivitiveApprox = CubicSpline.InterpolateNatural(_rorRawTimeCurve, _rorRawTempCurve);
        }

        public static List<double> MakeTimeArray(int SizeOf)
        {
            List<double> retList = new List<double>();
            var timeStep = 0.1; // Time step in minutes

            // Sample i sits at i * 0.1 minutes, so five samples span 0 to 0.4 minutes.
            for (var i = 0; i < SizeOf; i++)
            {
                retList.Add(i * timeStep);
            }

            return retList;
        }

        public static int CountNonZero(List<double> list2Count)
        {
            int ret = 0;
            // Counting stops at the first value of 10 or less, so later values never count; an
            // empty list gives 0.
            foreach (var num in list2Count)
            {
                if (num > 10)
                {
                    ret++;
                    continue;
                }
                break;
            }
            return ret;
        }

        public static RoRSet ProcessRoR(List<ValueAtDateTimePoint> trend)
        {
            // Null or empty input gives an empty RoRSet rather than null, unlike the failure paths
            // of the other overload.
            if (trend == null || !trend.Any())
            {
                return new RoRSet();
            }
            // Times become minutes since the first point, so the curves start at 0 and StartTime
            // keeps the absolute origin.
            DateTime beginOfTime = trend.First().Time;
            var seperatedLists = trend.SeparateValuesIntoDateTimePointsArrays();
            var ret = ProcessRoR(trend.Select(point => (point.Time - beginOfTime).TotalMinutes).ToList(), seperatedLists.Item2.ToList());
            if (ret != null)
            {
                ret.StartTime = beginOfTime;
            }
            return ret;
       }

        public static RoRSet ProcessRoR(List<double> timeInMinutes, List<double> tempsInDegrees, int cut = 0)
        {
            int subsample = 50;

            // Initialize filter coefficients
            var coefficients = new RoRCalc.Coeffs();
            coefficients.a.Add(0.10734993);
            coefficients.a.Add(0.21469986);
            coefficients.a.Add(0.10734993);
            coefficients.b.Add(1.0);
            coefficients.b.Add(-0.88379951);
            coefficients.b.Add(0.31319922);

            // Apply traject
            RoRCalc.Traject(timeInMinutes, tempsInDegrees, subsample,
                out List<double> ptimes, out List<double> ptemps);

            // Smooth data
            var ptempsZPhase = RoRCalc.ButterworthZPhase(ptemps, coefficients);

            // Take derivative
            RoRCalc.TrapDerivative(ptimes.GetRange(0, ptempsZPhase.Count()), ptempsZPhase,
                out List<double> derTimes, out List<double> derTemps);

            // Find first index where derTemps goes from negative to positive
            int beginppindex = 0;
            // Walks the smoothed RoR for its first step from negative to zero or positive.
            // beginppindex takes the last negative index, and stays 0 when there is no such step,
            // so the whole curve is kept.
            double prevTemp = derTemps[0];
            for (int i = 1; i < derTemps.Count; i++)
            {
                if (Math.Sign(prevTemp) == -1 && Math.Sign(derTemps[i]) >= 0)
                {
                    beginppindex = i - 1;
                    break;
                }
                prevTemp = derTemps[i];
            }

            try
            {
                // count is measured against the input length, so beginppindex + count equals
                // timeInMinutes.Count - cut. For example, 100 inputs with cut 0 and beginppindex
                // 12 give count 88, and the derivative lists then need at least 100 entries.
                int count = timeInMinutes.Count - cut - beginppindex;
                if (beginppindex < 0 || count < 0)
                {
                    LLog.AppLog.Warn("Invalid range parameters: beginidx or count is negative.");
                    return null;
                }

                if (beginppindex + count > derTemps.Count || beginppindex + count > derTimes.Count)
                {
                    LLog.AppLog.Warn("Range exceeds the bounds of the source lists.");
                    return null;
                }

                var newTemps = derTemps.GetRange(beginppindex, count);
                var newTimes = derTimes.GetRange(beginppindex, count);

                // The raw curve comes from the unsmoothed input over the whole roast, so it covers
                // the times before the tap that the processed curve drops.
                RoRCalc.TrapDerivative(timeInMinutes, tempsInDegrees, out var rawTimes, out var rawTemps);

                return new RoRSet() { TimeCurve = newTimes, TempCurve = newTemps, RawTimeCurve = rawTimes, RawTempCurve = rawTemps };
            }
            catch (Exception ex)
            {
                // Any exception in the range work is logged and ends in a null result.
                LLog.AppLog.Error("RoR GetRange Failed " + ex.Message);
            }

            return null;
        }

        public List<double> RoRTime
        {
            // Raw, unsmoothed RoR times; empty when construction stopped early.
            get{ return _rorRawTimeCurve; }
        }

        public List<double> RoRTemp
        {
            get{ return _rorRawTempCurve; }
        }

        /// <summary>
        /// THis is applied to the formatted data set, we assume the data being limited to the size of the roast.
        /// This function is limted to the data set at the time of initialization.
        /// </summary>
        public List<double> ProcessedRoRTime
        {
            get { return _rorOutputTimeCurve; }
        }

        public List<double> ProcessedRoRTemps
        {
            get { return _rorOutputTempCurve; }
        }

        /// <summary>
        /// On the RoR curve; 0 when the constructor found too little data.
        /// </summary>
        public double PointsInterpolate(double TimeVar)
        {
            if (_derivitiveApprox != null)
            {
                return _derivitiveApprox.Interpolate(TimeVar);
            }
            else return 0;

        }

        /// <summary>
        /// Slope of the RoR spline at a time in minutes; FindProcessedTapTime uses it as the
        /// derivative that pairs with PointsInterpolate.
        /// </summary>
        public double PointsDifferentiate(double TimeVar)
        {
            if (_derivitiveApprox != null)
            {
                return _derivitiveApprox.Differentiate(TimeVar);
            }
            else return 0;
        }

        /// <summary>
        /// Second derivative of the same spline, or 0 when there is no spline.
        /// </summary>
        public double PointsDifferentiate2(double TimeVar)
        {
            if (_derivitiveApprox != null)
            {
                return _derivitiveApprox.Differentiate2(TimeVar);
            }
            else return 0;
        }

        /// <summary>
        /// Remaps the processed times piecewise linearly: the first and last times stay fixed and
        /// TapTime moves to TapTime + ShiftInMinutes. With first 2, last 12, tap 4 and shift 1, a
        /// point at 3 goes to 3.5 and a point at 8 goes to 8.5. The curve must not be empty,
        /// because First() throws on an empty list, and TapTime must differ from both ends, because
        /// each scalar divides by that difference.
        /// </summary>
        public void AdjustRorTime(double ShiftInMinutes, double TapTime)
        {
            double firstTime = _rorOutputTimeCurve.First();
            double shiftedTapTime = TapTime + ShiftInMinutes;
            double lastTime = _rorOutputTimeCurve.Last();

            double scalar1 = (firstTime - shiftedTapTime) / (firstTime - TapTime);
            double scalar2 = (lastTime - shiftedTapTime) / (lastTime - TapTime);

            for (int i = 0; i < _rorOutputTimeCurve.Count; i++)
            {
                // Points before the tap are scaled about firstTime and the rest about lastTime, so
                // both segments meet at the shifted tap.
                if (_rorOutputTimeCurve[i] < TapTime)
                {
                    _rorOutputTimeCurve[i] = ((1 - scalar1) * firstTime) + (_rorOutputTimeCurve[i] * scalar1);
                }
                else
                {
                    _rorOutputTimeCurve[i] = ((1 - scalar2) * lastTime) + (_rorOutputTimeCurve[i] * scalar2);
                }
            }
        }

        public double FindProcessedTapTime()
        {
            Func<double, double> b = new Func<double, double>(PointsInterpolate);
            Func<double, double> d = new Func<double, double>(PointsDifferentiate);

            double result = 0;

            try
            {
                // Searches 0.25 to 4.0 minutes for a zero of the RoR spline to within 0.01, with
                // up to 100 iterations and 20 subdivisions. result holds what the search writes
                // out, or 0 if the search throws.
                RobustNewtonRaphson.TryFindRoot(b, d, 0.25, 4.0, 0.01, 100, 20, out result);
            }
            catch (Exception Ex)
            {
                LLog.AppLog.Error(Ex.Message);
            }

            return result;
        }
    }
}

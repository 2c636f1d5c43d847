/*
 * Numeric helpers for rate-of-rise work on sampled curves: a linear interpolant built with
 * MathNet.Numerics gives slopes (TrapDerivative) and extends a curve past its last sample
 * (Traject), and Butterworth-style low-pass filters smooth the data. ButterworthZPhase runs the
 * coefficient-based filter forward, reverses, runs it again and reverses back, so the phase lag of
 * one pass is cancelled. The array overload builds its own second-order coefficients from a
 * sampling step and cutoff and filters forward and then backward in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Interpolation;

namespace roaster_core.Utils
{
    public class RoRCalc
    {
        /// <summary>
        /// Filter coefficients: a weights the input terms and b the feedback terms of the
        /// list-based Butterworth, and b[0] is never read.
        /// </summary>
        public class Coeffs
        {
            public List<double> a = new List<double>();
            public List<double> b = new List<double>();
        }

        public static IInterpolation CreateLinearInterp(IEnumerable<double> timedata, IEnumerable<double> indata)
        {
            // ToArray copies both sequences, so later changes to the source lists do not affect
            // the interpolant.
            return MathNet.Numerics.Interpolate.Linear(timedata.ToArray(), indata.ToArray());
        }

        public static void TrapDerivative(
            List<double> timedata, List<double> indata, out List<double> timesequence, out List<double> derivative)
        {
            var retTime = new List<double>();
            var retSlope = new List<double>();
            IInterpolation iLin = CreateLinearInterp(timedata, indata);
            // Starting at index 1, the result has one fewer entry than the input and pairs with
            // times timedata[1] onward; each slope is the derivative of the piecewise-linear
            // interpolant at that time.
            for (var ii = 1; ii < indata.Count; ii++)
            {
                retTime.Add(timedata[ii]);
                retSlope.Add(iLin.Differentiate(timedata[ii])
                );
            }

            timesequence = retTime;
            derivative = retSlope;
        }

        public static void Traject(
            List<double> sourceTime, List<double> sourceCurve, int elements2extend, out List<double> extendedTime,
            out List<double> extendedCurve)
        {
            var retCurve = new List<double>(sourceCurve);
            var retTime = new List<double>(sourceTime);
            var iLin = CreateLinearInterp(sourceTime, sourceCurve);
            // Extension needs more than two samples and a positive last time step; otherwise both
            // outputs are unchanged copies of the inputs.
            if (retTime.Count > 2)
            {
                var lastTime = retTime.Last();
                var secondTime = retTime[retTime.Count - 2];
                var deltaTime = lastTime - secondTime;
                var lastIndex = retTime.Count - 1;
                if (deltaTime > 0.0)
                {
                    for (var ii = 1; ii <= elements2extend; ii++)
                    {
                        // New times continue at the last step, so times 0, 1, 2, 3 with
                        // elements2extend 2 add 4 and 5, and their values come from evaluating the
                        // interpolant beyond the last sample.
                        var nextTime = retTime[lastIndex] + (ii * deltaTime);
                        retTime.Add(nextTime);
                        retCurve.Add(iLin.Interpolate(nextTime));
                    }
                }
            }

            extendedTime = retTime;
            extendedCurve = retCurve;
        }

        public static int CountNonZero(List<double> list2Count)
        {
            var count = 0;
            foreach (var item in list2Count)
            {
                // Counts only the leading run of values above 10 and stops at the first value at
                // or below 10 or NaN, so [12, 15, 8, 20] gives 2.
                if (!(item > 10.0))
                    break;
                count++;
            }

            return count;
        }

        public static List<double> ButterworthZPhase(List<double> indata, Coeffs coeffs)
        {
            var buttAmp = Butterworth(indata, coeffs);
            buttAmp.Reverse();
            var buttAmp2 = Butterworth(buttAmp, coeffs);
            buttAmp2.Reverse();
            return buttAmp2;
        }


        public static List<double> Butterworth(List<double> indata, Coeffs coeffs)
        {
            var inputCopy = new List<double>(indata);
            var outdata = new List<double>();
            var startVal = indata[0];
            // Pads the front with a.Count copies of the first sample so the first outputs see a
            // steady history instead of zeros; an empty input throws at indata[0].
            for (var ii = 0; ii < coeffs.a.Count; ii++) inputCopy.Insert(0, startVal);
            for (var jj = coeffs.a.Count; jj < inputCopy.Count(); jj++)
            {
                var sum = 0.0;
                for (var ii = 0; ii < coeffs.a.Count(); ii++)
                {
                    sum = (sum + (coeffs.a[ii] * inputCopy[jj - ii]));
                }

                outdata.Add(sum);
            }

            // The feedback part likewise pads with copies of the first output and updates outdata
            // in place, so each step uses already filtered values; GetRange then drops the
            // padding. With 3 a coefficients and 5 inputs, 8 padded inputs give 5 outputs, padded
            // to 8 and returned as 5.
            for (var ii = 0; ii < coeffs.a.Count; ii++) outdata.Insert(0, outdata[0]);
            for (var jj = coeffs.a.Count; jj < outdata.Count(); jj++)
            {
                var sum = 0.0;
                for (var ii = 1; ii < coeffs.b.Count(); ii++)
                {
                    sum = sum + (coeffs.b[ii] * outdata[jj - ii]);
                }

                outdata[jj] = outdata[jj] - sum;
            }

            return outdata.GetRange(coeffs.a.Count, outdata.Count - coeffs.a.Count);
        }

        public static double[] Butterworth(double[] indata, double deltaTimeinsec, double CutOff)
        {
            if (indata == null) return null;
            if (CutOff == 0) return indata;
            // Each end is padded with two samples, indata[0] at the front and indata[Length] at
            // the back, where Length is one less than the input length.
            var Samplingrate = 1.0 / deltaTimeinsec;
            var Length = indata.Length - 1;
            var newIndata = new double[Length + 4];
            var InputRef = indata;
            for (long i = 0; i < Length; ++i) newIndata[2 + i] = indata[i];
            newIndata[1] = newIndata[0] = indata[0];
            newIndata[Length + 3] = newIndata[Length + 2] = indata[Length];
            // Wc is the prewarped cutoff tan(pi*fc/fs) and 1.414213562 is sqrt(2), which gives a
            // second-order Butterworth low-pass; a, b and c weight the inputs, and d and e weight
            // the two previous outputs.
            double Wc = Math.Tan(CutOff * Math.PI / Samplingrate);
            double K1 = 1.414213562 * Wc;
            double K2 = Wc * Wc;
            double a = K2 / (1 + K1 + K2);
            double b = 2 * a;
            double c = a;
            double k = b / K2;
            double d = -2 * a + k;
            double e = 1 - 2 * a - k;
            var first = new double[Length + 4];
            first[1] = first[0] = indata[0];

            for (long i = 2; i < Length + 2; ++i)
                first[i] = a * newIndata[i] + b * newIndata[i - 1] + c * newIndata[i - 2] + d * first[i - 1] +
                           e * first[i - 2];
            first[Length + 3] = first[Length + 2] = first[Length + 1];
            var second = new double[Length + 2];
            second[Length] = first[Length + 2];
            second[Length + 1] = first[Length + 3];
            // Running i from -Length+1 up to 0 walks second from the end toward index 0, so this
            // is the backward pass of the zero-phase filter, seeded from the padded tail of first.
            for (long i = -Length + 1; i <= 0; ++i)
                second[-i] = a * first[-i + 2] + b * first[-i + 3] + c * first[-i + 4] + d * second[-i + 1] +
                             e * second[-i + 2];
            // Results are written back into the caller's array, which is also returned, so indata
            // is changed in place.
            for (long i = 0; i < Length; ++i) InputRef[i] = second[i];


            return InputRef;
        }
    }
}

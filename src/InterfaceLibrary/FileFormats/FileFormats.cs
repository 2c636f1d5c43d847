/*
 * Holds the data types for roast annotations and time-stamped values, plus an analysis class for a
 * roast temperature series. RoastAnnotation and ValueAtTimePoint both sort by time. RoastAnalytics
 * copies the leading run of readings above 10 and gives each sample a time 0.1 apart. With at
 * least five samples it builds a rate-of-rise curve: resampled, filtered, differentiated and
 * trimmed at its first upward zero crossing. It also builds a raw derivative curve and a cubic
 * spline over it. The spline feeds the interpolation, differentiation and tap-search methods;
 * AdjustRorTime then rescales the processed time axis in place.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using roaster_core.Globals;
using System.Linq;

namespace roaster_core.InterfaceLibrary.FileFormats
{
	using LSRBeijeriXCFLib;
	using MathNet.Numerics.Interpolation;

	[Serializable]
	public class RoastAnnotation : IComparable
	{
		/// <summary>
		/// Sorts annotations by Fiducial.Time, earliest first; equal times compare as 0. Any object
		/// that is not a RoastAnnotation fails the cast and throws.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			RoastAnnotation annotate = (RoastAnnotation)obj;
			if (annotate.Fiducial.Time > Fiducial.Time)
				return -1;
			if (annotate.Fiducial.Time == Fiducial.Time)
				return 0;
			return 1;
		}

		/// <summary>
		/// Every reference member starts non-null, so callers can read Fiducial.Time and Text
		/// without null checks.
		/// </summary>
		public RoastAnnotation()
		{
			Text = "";
			MarkerIndex = 0;
			Visible = false;
			Fiducial = new ValueAtTimePoint();
			AnnotationCoordinate = new ValueAtTimePoint();
			TextBoxWidth = 10; 
			TextBoxHeight = 10;
		}

		public double TextBoxWidth { get; set; }
		public double TextBoxHeight { get; set; }

		public ValueAtTimePoint AnnotationCoordinate { get; set; }
		public ValueAtTimePoint Fiducial { get; set; }
		public string Text { get; set; }
		public int MarkerIndex { get; set; }
		public bool Visible { get; set; }
	}

	[Serializable]
	public class ValueAtTimePoint : IComparable
	{
		double _resultValue;
		double _timeMins;

		public ValueAtTimePoint()
		{
			ResultValue = 0;
			Time = 0;
		}
		public ValueAtTimePoint(double time, double temp)
		{
			ResultValue = temp;
			Time = time;
		}

		public double ResultValue
		{
			get { return _resultValue; }
			set { _resultValue = value; }
		}
		public double Time
		{
			get { return _timeMins; }
			set { _timeMins = value; }
		}

		/// <summary>
		/// Same ordering rule as RoastAnnotation, but on this point's own Time.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			ValueAtTimePoint milestone = (ValueAtTimePoint)obj;
			if (milestone.Time > Time)
				return -1;
			if (milestone.Time == Time)
				return 0;
			return 1;
		}

		/// <summary>
		/// Shifts only the time and returns a new point, leaving t1 as it was: (2.0, 180) + 0.5
		/// gives (2.5, 180).
		/// </summary>
		public static ValueAtTimePoint operator +(ValueAtTimePoint t1, double Time2Add)
		{
			return new ValueAtTimePoint(t1.Time + Time2Add, t1.ResultValue);
		}

		public string TemperatureFormat()
		{
			return roaster_core.Globals.CoreCommon.ToTimeStringmmss(_timeMins) + ", " + roaster_core.Globals.CoreCommon.FormatLSRTempWUnits(_resultValue);
		}

		/// <summary>
		/// Raw numbers with no units or mm:ss formatting, for example "2.5, 180".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}, {1}", _timeMins, _resultValue);
		}
	}

	public class RoastAnalytics
	{
		/// <summary>
		/// _derivitiveApprox stays null when there are fewer than five samples or when ProcessRoR
		/// fails; the Points* methods then return 0.
		/// </summary>
		MathNet.Numerics.Interpolation.LinearSpline _rawCurveSpline;
		MathNet.Numerics.Interpolation.CubicSpline _fltCurveSpline;
		MathNet.Numerics.Interpolation.CubicSpline _derivitiveApprox;
		List<double> _timeInMinutes; 
		List<double> _flttempsInDegrees;
		List<double> _tempsInDegrees = new List<double>();

		List<double> _rorRawTimeCurve = new List<double>();
		List<double> _rorRawTempCurve = new List<double>();
		List<double> _rorOutputTimeCurve = new List<double>();
		List<double> _rorOutputTempCurve  = new List<double>();

		const double RAW_DERIV_STEP = 0.05;
		const int    SUBSAMPLE      = 3;

		/// <summary>
		/// Keeps only the readings before the first one that is not above 10. For [20, 150, 5,
		/// 200], only [20, 150] is kept, which is too few for RoR processing.
		/// </summary>
		public RoastAnalytics(System.Collections.Generic.List<double> tempsInDegrees)
		{
			_tempsInDegrees.AddRange(tempsInDegrees.GetRange(0, CountNonZero(tempsInDegrees)));	
			CommonConstruction();
		}

		#region construction
		void CommonConstruction()
		{
			_timeInMinutes = MakeTimeArray(_tempsInDegrees.Count);
			// The RoR pipeline runs only with at least five samples; otherwise every RoR list
			// stays empty.
			if (_tempsInDegrees.Count >= 5)
			{
				ProcessRoR();
			}
		}

		/// <summary>
		/// Time for sample n is n × 0.1, so SizeOf 3 gives 0, 0.1, 0.2.
		/// </summary>
		public static List<double> MakeTimeArray(int SizeOf)
		{
			List<double> tempres = new List<double>();
			double wk = 100 * 1E-3;
			for (int ctr = 0; ctr < SizeOf; ctr++)
			{
				tempres.Add(ctr * wk);
			}
			return tempres;
		}
		public static int CountNonZero(List<double> list2Count)
		{
			int ctr = 0;
			foreach (var item in list2Count)
			{
				// NaN also stops the count, because NaN > 10 is false.
				if (!(item > 10))  //arbitrary cut off
				{
					break;
				}
				ctr++;
			}
			return ctr;
		}
		#endregion

		#region ror calculation
		void ProcessRoR()
		{
			int POINTS = 30;
			int RATE = 3;
			int INDEX_OFFSET = 2;  //needed for sample alignment
			// Filter coefficients passed straight to ButterworthZPhase; changing them changes how
			// smooth the processed curve is.
			RoRCalc.Coeffs c = new RoRCalc.Coeffs();
			c.a.Add(0.10734993);
			c.a.Add(0.21469986);
			c.a.Add(0.10734993);
			c.b.Add(1);
			c.b.Add(-0.88379951);
			c.b.Add(0.31319922);

			List<double> tempTimeInMins;
			List<double> tempTemperatruesInDegrees;
			List<double> filteredTemperaturesinDegrees;
			List<double> flippedFilteredTimes;
			List<double> flippedFilteredTempsinDegrees;
			RoRCalc.Traject(_timeInMinutes, _tempsInDegrees, POINTS, RATE, out tempTimeInMins, out tempTemperatruesInDegrees);
			//filtering after stretching the series increases the tolerance to aliasing
			//low noise enables a lower cutoff, and smoother data, though removing the 60c initial delta is possible
			filteredTemperaturesinDegrees = RoRCalc.ButterworthZPhase(tempTemperatruesInDegrees, c);
			// Cuts the resampled times to the filtered length so that times and values stay
			// index-aligned.
			RoRCalc.TrapDerivative(tempTimeInMins.GetRange(0, filteredTemperaturesinDegrees.Count()), filteredTemperaturesinDegrees, out flippedFilteredTimes, out flippedFilteredTempsinDegrees);

			//step thru to find zero crossing
			int indexOfMin = 0;
			// Finds the sample just before the first step from negative to non-negative. For
			// [-0.2, -0.1, 0.3], indexOfMin is 1; with no such step it stays 0.
			double prevval = flippedFilteredTempsinDegrees[0];
			for (int i = 1; i < flippedFilteredTempsinDegrees.Count; i++)
			{
				if (Math.Sign(prevval) == -1 && Math.Sign(flippedFilteredTempsinDegrees[i]) >= 0)
				{
					indexOfMin = i - 1;
					break;
				}
				prevval = flippedFilteredTempsinDegrees[i];
			}

			try
			{ 
				//retrieve the filtered curve and its matching time
				_rorOutputTempCurve = flippedFilteredTempsinDegrees.GetRange(indexOfMin, _timeInMinutes.Count - INDEX_OFFSET - indexOfMin);
				_rorOutputTimeCurve = flippedFilteredTimes.GetRange(indexOfMin, _timeInMinutes.Count - INDEX_OFFSET - indexOfMin);
				//retrieve the un-interpolated curves for comparison
				List<double> rorRawTempsinDegress;
				List<double> rawTimesinMinutes;
				// The raw derivative uses the untouched samples, so it spans the whole roast,
				// unlike the trimmed processed curve.
				RoRCalc.TrapDerivative(_timeInMinutes, _tempsInDegrees, out rawTimesinMinutes, out rorRawTempsinDegress);
				_rorRawTimeCurve = rawTimesinMinutes;
				_rorRawTempCurve = rorRawTempsinDegress;
				// The tap search runs on the RoR over the whole roast: the processed curve starts at
				// the tap, and a spline extrapolated before it can find a false root.
				_derivitiveApprox = CubicSpline.InterpolateNatural(_rorRawTimeCurve, _rorRawTempCurve);
			}
			catch (Exception error)
			{
				Ralrinor.Logging.RalrinorLoggingStatic.LLog.AppLog.Error("RoR GetRange Failed " + error.Message);
			}
		}
		#endregion

		#region public properties
		/// <summary>
		/// Returns the internal list itself, so any change a caller makes alters this object's
		/// data.
		/// </summary>
		public System.Collections.Generic.List<double> RoRTime
		{
			get
			{ return _rorRawTimeCurve; }
		}

		public System.Collections.Generic.List<double> RoRTemp
		{
			get
			{ return _rorRawTempCurve; }
		}

		/// <summary>
		/// AdjustRorTime edits this same list in place.
		/// </summary>
		public System.Collections.Generic.List<double> ProcessedRoRTime
		{
			get
			{ return _rorOutputTimeCurve; }
		}

		public System.Collections.Generic.List<double> ProcessedRoRTemps
		{
			get
			{ return _rorOutputTempCurve; }
		}
		#endregion
		#region functions on the curve

		public double PointsInterpolate(double TimeVar)
		{
			//reurns a good value for interplation and differentiation
			if (_derivitiveApprox != null)
				return _derivitiveApprox.Interpolate(TimeVar);
			return 0;
		}
		/// <summary>
		/// The slope is per unit of the time axis, which here is in steps of 0.1.
		/// </summary>
		public double PointsDifferentiate(double TimeVar)
		{
			//NOTE: Interpolation value depends on the time units.
			if (_derivitiveApprox != null)
				return _derivitiveApprox.Differentiate(TimeVar);
			return 0;
		}
		public double PointsDifferentiate2(double TimeVar)
		{
			if (_derivitiveApprox != null)
				return _derivitiveApprox.Differentiate2(TimeVar);
			return 0;
		}
		#endregion

		/// <summary>
		/// Remaps processed times piecewise-linearly: the first and last times stay fixed and
		/// TapTime moves to TapTime + ShiftInMinutes. With first time 1, last 11, tap 5 and shift
		/// 1: slopeA is 1.25, so 3 becomes 3.5; slopeB is 5/6, so 5 becomes 6. TapTime must differ
		/// from both end times, or a slope divides by zero. An empty list throws at First().
		/// </summary>
		public void AdjustRorTime(double ShiftInMinutes, double TapTime)
		{
			double FirstTime = _rorOutputTimeCurve.First();

			double NewFixedTap = TapTime;
			double LaterTapTime = NewFixedTap + ShiftInMinutes;
			double LaterLastTime = _rorOutputTimeCurve.Last();

			//determined receeding, including a fixed tap point
			double slopeA = (FirstTime - LaterTapTime) / (FirstTime - NewFixedTap);
			double slopeB = (LaterLastTime - LaterTapTime) / (LaterLastTime - NewFixedTap);

			for (int ctr = 0; ctr < _rorOutputTimeCurve.Count; ctr++)
			{
				if (_rorOutputTimeCurve[ctr] < TapTime)
				{
					_rorOutputTimeCurve[ctr] = (1 - slopeA) * FirstTime + _rorOutputTimeCurve[ctr] * slopeA;
				}
				else
				{
					_rorOutputTimeCurve[ctr] = (1 - slopeB) * LaterLastTime + _rorOutputTimeCurve[ctr] * slopeB;
				}
			}
		}
		/// <summary>
		/// Searches the raw-RoR spline for a root between 0.25 and 4, with accuracy 0.01, at most
		/// 100 iterations and 20 subdivisions. Any exception is logged and newTapTime is returned
		/// as it stands.
		/// </summary>
		public double FindProcessedTapTime()
		{
			var f_newton = new System.Func<double, double>(PointsInterpolate);
			var fn = new System.Func<double, double>(PointsDifferentiate);
			double newTapTime = 0;

			try
			{

				MathNet.Numerics.RootFinding.RobustNewtonRaphson.TryFindRoot(f_newton, fn, 0.25, 4, 0.01, 100, 20, out newTapTime);
			}
			catch (Exception e)
			{
				Ralrinor.Logging.RalrinorLoggingStatic.LLog.AppLog.Error(e.Message);
			}
			return newTapTime;
		}
	}

	/// <summary>
	/// Values are 1, 2 and 3; there is no member for 0.
	/// </summary>
	public enum RoasterMode : ushort
	{
		MANUAL = 1,
		BURNER,
		PROFILE
	}
}

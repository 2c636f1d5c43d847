/*
 * Keeps roast notes for a recipe: a temperature-over-time curve rebuilt from the recipe's baseline
 * samples, splines fitted over it, and begin, TAP, end and event annotations. The notes are stored
 * as JSON, or as hyphen-separated hex of the JSON's UTF-16 bytes. UpdateFiducials (or
 * CopyArraysToFiducials) fills _pointsCurve and the _bcEstimate spline; the points interpolators,
 * the TAP search and GenerateSpline all read that spline, so one of these must run first.
 * ExtractMetrics copies end and event times from RecipeSelf into annotations, and PackMetrics
 * writes them back as mm:ss strings. The Approximated flag chooses between the sampled points and
 * a smaller set of MarkerPoints, whose spline GenerateSpline fits within an error band and
 * UpdateAnchorCurve resamples.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LSRBeijeriXCFLib;
using RalrinorLoggingStatic;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics.RootFinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using roaster_core.Globals;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
// Its time and temperature helpers come from the recipe library (LCE); the project's own CoreCommon is named in full.
using CoreCommon = LSRBeijeriXCFLib.Globals.LCE;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Newtonsoft writes the public properties not marked JsonIgnore, such as RoastBegin, RoastTAP,
    /// RoastEnd, Annotations, MarkerPoints and Approximated. The working curves, the splines and
    /// the color-change and crack annotations are not stored and must be rebuilt from RecipeSelf
    /// after loading.
    /// </summary>
    [Serializable()]
    public class Recipe2XRoastNotes
    {
        /// <summary>
        /// Time step used when UpdateAnchorCurve resamples the marker spline into _anchorCurve.
        /// </summary>
        [JsonIgnore] protected const double SPLINE_RESOLUTION = 0.05;

        /// <summary>
        /// Used by GenerateSpline as the step for checking the fit, as its narrowest search window
        /// and as the spacing of the _anchorCurve it builds.
        /// </summary>
        [JsonIgnore] protected const double APPROXIMATE_RESOLUTION = 0.3;

        /// <summary>
        /// Spline through MarkerPoints. It is rebuilt by UpdateAnchorCurve and GenerateSpline and
        /// read by AnchorInterpolate and its derivative helpers.
        /// </summary>
        [NonSerialized] [JsonIgnore] protected CubicSpline _anchorPSpline;

        /// <summary>
        /// Anchor curve with a target temperature subtracted, so its zero is the time the curve
        /// crosses that temperature. It is rebuilt on each approximated PointsFindTimeFromTemp
        /// call.
        /// </summary>
        [NonSerialized] [JsonIgnore] protected CubicSpline _anchorRootSpline;

        /// <summary>
        /// Points curve with a target temperature subtracted. It is rebuilt on each
        /// non-approximated PointsFindTimeFromTemp call.
        /// </summary>
        [NonSerialized] [JsonIgnore] protected CubicSpline _pointsRootSpline;

        /// <summary>
        /// Anchor spline sampled at fixed steps. In approximated mode, PointsFindTimeFromTemp fits
        /// its root spline to these samples.
        /// </summary>
        [JsonIgnore] protected List<ValueAtTimePoint> _anchorCurve;

        /// <summary>
        /// Akima spline through _pointsCurve, built only when that curve has more than four points.
        /// The Points* interpolators read it and return 0 while it is null.
        /// </summary>
        [NonSerialized] protected CubicSpline _bcEstimate;

        /// <summary>
        ///     Creates a newly initialized an instance of a Recipe2XRoastNotes object to have placeholder data
        /// </summary>
        public Recipe2XRoastNotes()
        {
            // Newtonsoft also uses this constructor when deserializing, so values from the JSON
            // then overwrite these defaults.
            Initialize();
        }

        /// <summary>
        ///     Creates a newly initialized an instance of a Recipe2XRoastNotes object based off of an existing recipe from a .cfp
        ///     file
        /// </summary>
        public Recipe2XRoastNotes(LSRRoastRecipe recipe)
        {
            // Initialize does not read RecipeSelf, but UpdateFiducials, PackMetrics and
            // ExtractMetrics later depend on it.
            RecipeSelf = recipe;
            Initialize();
        }

        public string ObjectName { get; set; }
        public string ObjectRev { get; set; }
        public RoastAnnotation RoastBegin { get; set; }
        public RoastAnnotation RoastTAP { get; set; }
        public RoastAnnotation RoastEnd { get; set; }

        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastModified { get; set; }

        public List<ValueAtTimePoint> Fiducials { get; set; }
        public List<RoastAnnotation> Annotations { get; set; }
        public bool Approximated { get; set; }
        public List<ValueAtTimePoint> MarkerPoints { get; set; }

        // Working Curve
        [JsonIgnore] public List<ValueAtTimePoint> _pointsCurve { get; set; }

        // Annotations
        private RoastAnnotation _ColorChangeAnnotation;

        [JsonIgnore]
        public RoastAnnotation ColorChangeAnnotation
        {
            get
            {
                // Created on first read so that PackMetrics can test Visible without a null check.
                // Because it is JsonIgnore, ExtractMetrics rebuilds it from the recipe after
                // loading.
                if (_ColorChangeAnnotation == null) _ColorChangeAnnotation = new RoastAnnotation();

                return _ColorChangeAnnotation;
            }
            set => _ColorChangeAnnotation = value;
        }

        private RoastAnnotation _FirstCrackAnnotation;

        [JsonIgnore]
        public RoastAnnotation FirstCrackAnnotation
        {
            get
            {
                if (_FirstCrackAnnotation == null) _FirstCrackAnnotation = new RoastAnnotation();

                return _FirstCrackAnnotation;
            }
            set => _FirstCrackAnnotation = value;
        }

        private RoastAnnotation _SecondCrackAnnotation;

        [JsonIgnore]
        public RoastAnnotation SecondCrackAnnotation
        {
            get
            {
                if (_SecondCrackAnnotation == null) _SecondCrackAnnotation = new RoastAnnotation();

                return _SecondCrackAnnotation;
            }
            set => _SecondCrackAnnotation = value;
        }

        // Working Aggregates
        [JsonIgnore] public LSRRoastRecipe RecipeSelf { get; set; }

        /// <summary>
        /// Exposes the same list object as _anchorCurve, so changes made through it alter the
        /// samples that PointsFindTimeFromTemp fits in approximated mode.
        /// </summary>
        [JsonIgnore]
        public List<ValueAtTimePoint> AnchorCurve
        {
            get => _anchorCurve;
            set => _anchorCurve = value;
        }

        /// <summary>
        ///     Serialize the curve back to JSON object and return the string representation
        /// </summary>
        /// <returns>JSON string</returns>
        public string ToJSON()
        {
            // Uses default settings; the UnixDateTimeConverter writes LastModified as Unix
            // seconds.
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        ///     Serialize the curve back to JSON object and return the string representation encoded as a Unicode Hex string
        /// </summary>
        /// <returns>JSON encoded as Unicode Hex String</returns>
        public string ToJSONHexString()
        {
            // UnicodeEncoding is little-endian UTF-16 and GetBytes adds no byte-order mark, so
            // each character gives two bytes. BitConverter.ToString prints each byte as two hex
            // digits joined by hyphens; for example "{" becomes "7B-00".
            var enc = new UnicodeEncoding();
            var jsonString = ToJSON();
            return BitConverter.ToString(enc.GetBytes(jsonString));
        }

        /// <summary>
        ///     Method to convert a string to a Recipe2XRoastNotes object if success returns Recipe2XRoastNotes otherwise
        ///     logs and returns NULL
        /// </summary>
        /// <param name="HexString">
        ///     Hex-encoded Unicode JSON string to convert
        /// </param>
        /// <returns>New Recipe2XRoastNotes object</returns>
        public static Recipe2XRoastNotes Convert(string HexString)
        {
            // Empty input and the literal "GENERATED DATA" both return null without logging.
            if (string.IsNullOrEmpty(HexString) || HexString == "GENERATED DATA")
                return null;

            var bytes = new List<byte>();
            // Splits on the hyphens written by ToJSONHexString and parses only the first two
            // characters of each piece. This parsing sits outside the try, so a piece that is
            // shorter or not hex throws to the caller.
            var stringAttempt = HexString.Split('-');

            foreach (var hex in stringAttempt)
                bytes.Add(byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture));

            var encoding = new UnicodeEncoding();
            // Bytes are read back as little-endian UTF-16, matching ToJSONHexString.
            var jsonString = encoding.GetString(bytes.ToArray());

            Recipe2XRoastNotes jsonresult = null;
            if (!string.IsNullOrEmpty(jsonString))
                try
                {
                    // Deserialization runs the parameterless constructor and then fills the stored
                    // properties. _pointsCurve stays empty and the splines stay null until
                    // UpdateFiducials or ExtractMetrics runs. A parse failure is logged and null
                    // is returned.
                    jsonresult = JsonConvert.DeserializeObject<Recipe2XRoastNotes>(jsonString);
                }
                catch
                {
                    LLog.AppLog.Error("Failed to load JSON string as new format");
                }

            return jsonresult;
        }

        #region initializers

        protected void Initialize()
        {
            // These name the format inside the JSON; a deserialized object keeps whatever values
            // the JSON holds.
            ObjectName = "Recipe2XRoastNotes";
            ObjectRev = "2.0";

            // Working Curve
            LastModified = DateTime.UtcNow;

            if (_pointsCurve == null) _pointsCurve = new List<ValueAtTimePoint>();

            if (Annotations == null) Annotations = new List<RoastAnnotation>();

            // Begin and end are visible by default. TAP stays hidden until a TAP search succeeds.
            if (RoastBegin == null)
            {
                RoastBegin = new RoastAnnotation();
                RoastBegin.Visible = true;
            }

            if (RoastTAP == null)
            {
                RoastTAP = new RoastAnnotation();
                RoastTAP.Visible = false;
            }

            if (RoastEnd == null)
            {
                RoastEnd = new RoastAnnotation();
                RoastEnd.Visible = true;
            }

            // New notes start in points mode; ConvertToAnchors switches to markers.
            Approximated = false;
        }
        #endregion

        public double FindAnchorTapTime()
        {
            // Looks for a zero of the marker spline's first derivative, which is a turning point
            // of the curve, using the second derivative as Newton's slope. The search covers times
            // 0.25 to 4 with accuracy 0.01, at most 50 iterations and 20 subdivisions. The
            // spline's value at that time becomes the TAP temperature.
            Func<double, double> poly = AnchorInterpolate;
            Func<double, double> polyDifferentiate = AnchorDifferentiate;
            Func<double, double> polySecondDifferentiate = AnchorDifferentiate2;

            double tmpResult = 0;
            bool success;
            try
            {
                success = RobustNewtonRaphson.TryFindRoot(polyDifferentiate, polySecondDifferentiate, 0.25, 4, 0.01, 50,
                    20,
                    out tmpResult);
            }
            catch (Exception e)
            {
                // An exception from the search is treated the same as a false return.
                success = false;
                LLog.AppLog.Error(e.Message);
            }

            if (success)
            {
                RoastTAP.Fiducial.Time = tmpResult;
                RoastTAP.Fiducial.ResultValue = poly(tmpResult);
                RoastTAP.Visible = true;
            }
            else
            {
                // On failure the TAP is zeroed and hidden. PointsFindTimeFromTemp then starts its
                // search from time 0, and PackMetrics writes "00:00".
                RoastTAP.Fiducial.Time = 0;
                RoastTAP.Fiducial.ResultValue = 0;
                RoastTAP.Visible = false;
            }

            return RoastTAP.Fiducial.Time;
        }

        public double FindPointsTapTime()
        {
            // Same turning-point search as FindAnchorTapTime, but on _bcEstimate. It runs from
            // UpdateFiducials right after that spline is built.
            Func<double, double> poly = PointsInterpolate;
            Func<double, double> polyDifferentiate = PointsDifferentiate;
            Func<double, double> polySecondDifferentiate = PointsDifferentiate2;

            double tmpResult = 0;
            bool success;
            try
            {
                success = RobustNewtonRaphson.TryFindRoot(polyDifferentiate, polySecondDifferentiate, 0.25, 4, 0.01, 50, 20, out tmpResult);
            }
            catch (Exception e)
            {
                success = false;
                LLog.AppLog.Error(e.Message);
            }

            if (success)
            {
                RoastTAP.Fiducial.Time = tmpResult;
                var tmpResult2 = poly(tmpResult);
                RoastTAP.Fiducial.ResultValue = tmpResult2;
                RoastTAP.Visible = true;
            }
            else
            {
                RoastTAP.Fiducial.Time = 0;
                RoastTAP.Fiducial.ResultValue = 0;
                RoastTAP.Visible = false;
            }

            return RoastTAP.Fiducial.Time;
        }

        /// <summary>
        /// Returns (times, temperatures) from _pointsCurve in list order, which
        /// FiducialAddTimeandTemp keeps sorted.
        /// </summary>
        public Tuple<double[], double[]> FiducialsToArray()
        {
            var DegreesFList = new List<double>();
            var TimeList = new List<double>();
            foreach (var fid in _pointsCurve)
            {
                DegreesFList.Add(fid.ResultValue);
                TimeList.Add(fid.Time);
            }

            return new Tuple<double[], double[]>(TimeList.ToArray(), DegreesFList.ToArray());
        }

        /// <summary>
        /// Sorts after every add using ValueAtTimePoint's own ordering. The ...Sorted spline
        /// builders later take these arrays as already ascending in time.
        /// </summary>
        public void FiducialAddTimeandTemp(double TimeVal, double Temperature)
        {
            LastModified = DateTime.UtcNow;
            var fiducial = new ValueAtTimePoint(TimeVal, Temperature);
            _pointsCurve.Add(fiducial);
            _pointsCurve.Sort();
        }

        /// <summary>
        ///     Convert BC into a spline to use as estimate
        /// </summary>
        public void CopyArraysToFiducials(double[] TimeArray, double[] TempArray)
        {
            // Replaces the curve with TimeArray[i] paired with TempArray[i], so TempArray must be
            // at least as long as TimeArray.
            if (_pointsCurve == null)
                _pointsCurve = new List<ValueAtTimePoint>();
            else
                _pointsCurve.Clear();

            for (var i = 0; i < TimeArray.Length; i++) FiducialAddTimeandTemp(TimeArray[i], TempArray[i]);

            // As in UpdateFiducials, the spline is rebuilt only for more than four points;
            // otherwise the previous _bcEstimate stays. No TAP search runs here.
            var ptsData = FiducialsToArray();
            if (ptsData.Item1.Length > 4 && ptsData.Item2.Length > 4)
                _bcEstimate = CubicSpline.InterpolateAkimaSorted(ptsData.Item1, ptsData.Item2);
        }

        public void UpdateFiducials(bool suppressTapUpdate = false)
        {
            // Each positive baseline sample, converted with ConvertLSRTemp, becomes a point 0.1
            // after the last kept one. Samples of zero or less are skipped without advancing time,
            // so [350, 0, 360] gives points at times 0 and 0.1.
            double x = 0;
            double interval = 0.1;

            if (_pointsCurve == null)
                _pointsCurve = new List<ValueAtTimePoint>();
            else
                _pointsCurve.Clear();

            foreach (var lsrPoint in RecipeSelf.RecipeBaselineCurve)
                if (lsrPoint > 0)
                {
                    FiducialAddTimeandTemp(x, CoreCommon.ConvertLSRTemp(lsrPoint));
                    x += interval;
                }

            // With four or fewer points, neither _bcEstimate nor the TAP is updated.
            var ptsData = FiducialsToArray();
            if (ptsData.Item1.Length > 4 && ptsData.Item2.Length > 4)
            {
                _bcEstimate = CubicSpline.InterpolateAkimaSorted(ptsData.Item1, ptsData.Item2);
                // The TAP search reads the new _bcEstimate, so it must come after the spline
                // build.
                if (suppressTapUpdate == false) FindPointsTapTime();
            }
        }

        public void PackMetrics()
        {
            // Does nothing without RecipeSelf. Hidden events are written as "00:00", which
            // ExtractMetrics reads as no event, so an event at time zero does not survive the
            // round trip.
            if (RecipeSelf != (LSRRoastRecipe) null)
            {
                RecipeSelf.EORTime = CoreCommon.ToTimeStringmmss(RoastEnd.Fiducial.Time);
                // The end temperature is converted with the project's own CoreCommon, not the LCE
                // alias used for times.
                RecipeSelf.EORTemp = roaster_core.Globals.CoreCommon.CovertToLSRTempFromDegF(RoastEnd.Fiducial.ResultValue);

                // The TAP time is written even when hidden; after a failed search it is 0.
                RecipeSelf.TapTime = CoreCommon.ToTimeStringmmss(RoastTAP.Fiducial.Time);
                if (ColorChangeAnnotation.Visible)
                    RecipeSelf.ColorChangeTime =
                        CoreCommon.ToTimeStringmmss(ColorChangeAnnotation.Fiducial.Time);
                else
                    RecipeSelf.ColorChangeTime = "00:00";

                if (FirstCrackAnnotation.Visible)
                    RecipeSelf.FirstCrackTime =
                        CoreCommon.ToTimeStringmmss(FirstCrackAnnotation.Fiducial.Time);
                else
                    RecipeSelf.FirstCrackTime = "00:00";

                if (SecondCrackAnnotation.Visible)
                    RecipeSelf.SecondCrackTime =
                        CoreCommon.ToTimeStringmmss(SecondCrackAnnotation.Fiducial.Time);
                else
                    RecipeSelf.SecondCrackTime = "00:00";
            }
        }

        public void ExtractMetrics()
        {
            if (RecipeSelf != (LSRRoastRecipe) null)
            {
                // UpdateFiducials runs first so that _bcEstimate and the TAP time exist before the
                // end-time search and the PointsInterpolate calls below read them.
                UpdateFiducials();
                // In approximated mode MarkerPoints must be non-null, as loaded from JSON. Event
                // temperatures then come from the marker spline, and the end point uses the
                // recipe's end time unchanged.
                if (Approximated)
                {
                    if (MarkerPoints.Count > 0)
                    {
                        // Rebuilds _anchorPSpline from the markers before AnchorInterpolate is
                        // called below. With four or fewer markers the previous spline is used,
                        // and if it is null the event temperatures are 0.
                        UpdateAnchorCurve();
                        RoastEnd = new RoastAnnotation();
                        RoastEnd.Text = "EoR";
                        var roastDuration = CoreCommon.ToTimeMinutes(RecipeSelf.EORTime);
                        var tmpResult = CoreCommon.ConvertLSRTemp(RecipeSelf.EORTemp);
                        RoastEnd.Fiducial = new MetaValueAtTimePoint(roastDuration, tmpResult);
                        RoastEnd.Visible = true;

                        // Each event is replaced only when its recipe time is not "00:00";
                        // otherwise any earlier annotation is kept.
                        if (RecipeSelf.ColorChangeTime != "00:00")
                        {
                            ColorChangeAnnotation = new RoastAnnotation();
                            ColorChangeAnnotation.Text = "Color Change";

                            var ccTime = CoreCommon.ToTimeMinutes(RecipeSelf.ColorChangeTime);
                            var ccResult = AnchorInterpolate(ccTime);
                            ColorChangeAnnotation.Fiducial = new MetaValueAtTimePoint(ccTime, ccResult);
                            ColorChangeAnnotation.Visible = true;
                        }

                        if (RecipeSelf.FirstCrackTime != "00:00")
                        {
                            FirstCrackAnnotation = new RoastAnnotation();
                            FirstCrackAnnotation.Text = "First Crack";

                            var fcTime = CoreCommon.ToTimeMinutes(RecipeSelf.FirstCrackTime);
                            var fcResult = AnchorInterpolate(fcTime);
                            FirstCrackAnnotation.Fiducial = new MetaValueAtTimePoint(fcTime, fcResult);
                            FirstCrackAnnotation.Visible = true;
                        }

                        if (RecipeSelf.SecondCrackTime != "00:00")
                        {
                            SecondCrackAnnotation = new RoastAnnotation();
                            SecondCrackAnnotation.Text = "Second Crack";

                            var secondCrackTime = CoreCommon.ToTimeMinutes(RecipeSelf.SecondCrackTime);
                            var secondCrackResult = AnchorInterpolate(secondCrackTime);
                            SecondCrackAnnotation.Fiducial =
                                new MetaValueAtTimePoint(secondCrackTime, secondCrackResult);
                            SecondCrackAnnotation.Visible = true;
                        }
                    }
                    else
                    {
                        // With no markers the notes fall back to points mode, but the end and
                        // event annotations are not rebuilt in this call.
                        Approximated = false;
                    }
                }
                else
                {
                    RoastEnd = new RoastAnnotation();
                    RoastEnd.Text = "EoR";
                    var roastDuration = CoreCommon.ToTimeMinutes(RecipeSelf.EORTime);
                    var tmpResult = CoreCommon.ConvertLSRTemp(RecipeSelf.EORTemp);
                    // Searches for the time the points curve reaches the end temperature and keeps
                    // it only if it lies strictly between 1.5 and the recipe's end time. For
                    // example, with end 12.0 a found 11.4 is used, while a 0 from a failed search
                    // falls back to 12.0.
                    var tmpResult2 = PointsFindTimeFromTemp(tmpResult);
                    if (tmpResult2 > 1.5 && tmpResult2 < roastDuration)
                        RoastEnd.Fiducial = new MetaValueAtTimePoint(tmpResult2, tmpResult);
                    else
                        RoastEnd.Fiducial = new MetaValueAtTimePoint(roastDuration, tmpResult);

                    RoastEnd.Visible = true;

                    // Event temperatures are read from _bcEstimate at the recipe's event times; an
                    // unset event keeps its previous annotation.
                    if (RecipeSelf.ColorChangeTime != "00:00")
                    {
                        ColorChangeAnnotation = new RoastAnnotation();
                        ColorChangeAnnotation.Text = "Color Change";

                        var ccTime = CoreCommon.ToTimeMinutes(RecipeSelf.ColorChangeTime);
                        var ccResult = PointsInterpolate(ccTime);
                        ColorChangeAnnotation.Fiducial = new MetaValueAtTimePoint(ccTime, ccResult);
                        ColorChangeAnnotation.Visible = true;
                    }

                    if (RecipeSelf.FirstCrackTime != "00:00")
                    {
                        FirstCrackAnnotation = new RoastAnnotation();
                        FirstCrackAnnotation.Text = "First Crack";

                        var fcTime = CoreCommon.ToTimeMinutes(RecipeSelf.FirstCrackTime);
                        var fcResult = PointsInterpolate(fcTime);
                        FirstCrackAnnotation.Fiducial = new MetaValueAtTimePoint(fcTime, fcResult);
                        FirstCrackAnnotation.Visible = true;
                    }

                    if (RecipeSelf.SecondCrackTime != "00:00")
                    {
                        SecondCrackAnnotation = new RoastAnnotation();
                        SecondCrackAnnotation.Text = "Second Crack";

                        var secondCrackTime = CoreCommon.ToTimeMinutes(RecipeSelf.SecondCrackTime);
                        var secondCrackResult = PointsInterpolate(secondCrackTime);
                        SecondCrackAnnotation.Fiducial =
                            new MetaValueAtTimePoint(secondCrackTime, secondCrackResult);
                        SecondCrackAnnotation.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// With MarkerPoints null, both arrays are null, so callers that read Length throw.
        /// </summary>
        public Tuple<double[], double[]> AnchorPoints2Array()
        {
            Tuple<double[], double[]> ptsData;
            var DegreesFList = new List<double>();
            var TimeList = new List<double>();
            if (MarkerPoints != null)
            {
                foreach (var fid in MarkerPoints)
                {
                    DegreesFList.Add(fid.ResultValue);
                    TimeList.Add(fid.Time);
                }

                ptsData = new Tuple<double[], double[]>(TimeList.ToArray(), DegreesFList.ToArray());
            }
            else
            {
                ptsData = new Tuple<double[], double[]>(null, null);
            }

            return ptsData;
        }

        public void AddAnchorPoint(ValueAtTimePoint newpoint)
        {
            // The first call seeds the markers with the first and last points of _pointsCurve,
            // which must not be empty.
            if (MarkerPoints == null)
            {
                MarkerPoints = new List<ValueAtTimePoint>();
                // Add the beginning and the end
                MarkerPoints.Add(new ValueAtTimePoint(_pointsCurve[0].Time, _pointsCurve[0].ResultValue));
                MarkerPoints.Add(new ValueAtTimePoint(_pointsCurve[_pointsCurve.Count - 1].Time,
                    _pointsCurve[_pointsCurve.Count - 1].ResultValue));
            }

            // Duplicates are not checked. The marker spline is rebuilt at once, and only in
            // approximated mode.
            MarkerPoints.Add(newpoint);
            MarkerPoints.Sort();
            UpdateAnchorCurve();
        }

        public void RemoveAnchorPoint(ValueAtTimePoint timePoint)
        {
            // Removes a marker only while more than three exist, so at least three remain.
            // List.Remove drops the first element equal by ValueAtTimePoint's Equals and does
            // nothing if none matches.
            if (MarkerPoints != null)
                if (MarkerPoints.Count > 3)
                {
                    MarkerPoints.Remove(timePoint);
                    MarkerPoints.Sort();
                    UpdateAnchorCurve();
                }
        }

        public void UpdateAnchorCurve()
        {
            // Does nothing outside approximated mode or with four or fewer markers, leaving the
            // previous spline and _anchorCurve.
            if (Approximated)
            {
                var ptsData = AnchorPoints2Array();
                var lastTime = ptsData.Item1[ptsData.Item2.Length - 1];
                if (ptsData.Item1.Length > 4 && ptsData.Item1.Length > 4)
                {
                    _anchorPSpline = CubicSpline.InterpolateAkimaSorted(ptsData.Item1, ptsData.Item2);

                    _anchorCurve = new List<ValueAtTimePoint>();
                    // Samples every 0.05 from 0 up to the last marker time, then adds that time
                    // exactly so the samples end on the last marker.
                    for (double x = 0; x < lastTime; x += SPLINE_RESOLUTION)
                        _anchorCurve.Add(new ValueAtTimePoint(x, _anchorPSpline.Interpolate(x)));
                    _anchorCurve.Add(new ValueAtTimePoint(lastTime, _anchorPSpline.Interpolate(lastTime)));
                }
            }
        }

        public double FiducialRootInterpolate(double TimeVar)
        {
            // Reads the shifted spline built by PointsFindTimeFromTemp, and returns 0 until one
            // exists.
            if (_pointsRootSpline != null)
                return _pointsRootSpline.Interpolate(TimeVar);

            return 0;
        }

        public double FiducialRootDifferentiate(double TimeVar)
        {
            if (_pointsRootSpline != null)
                return _pointsRootSpline.Differentiate(TimeVar);

            return 0;
        }

        public double PointsFindTimeFromTemp(double Temp2Find)
        {
            Tuple<double[], double[]> ptsData;
            double tmpResult;
            // Approximated mode requires _anchorCurve to be built. The target is subtracted from
            // every sample, so the spline's zero is the crossing: samples 300, 350, 400 with
            // target 380 become -80, -30, 20, and the root lies between the last two times.
            if (Approximated)
            {
                ptsData = AnchorCurve2Array();
                double[] MinusC = ptsData.Item2.Select(x => x - Temp2Find).ToArray();
                _anchorRootSpline = CubicSpline.InterpolateAkimaSorted(ptsData.Item1, MinusC);

                Func<double, double> poly = AnchorRootInterpolate;
                Func<double, double> polyDifferentiate = AnchorRootDifferentiate;

                tmpResult = 0;

                try
                {
                    // Searches from the TAP time to the last sample time with accuracy 0.00167.
                    // The out value is returned as the search leaves it; an exception is logged
                    // and leaves 0.
                    RobustNewtonRaphson.TryFindRoot(poly, polyDifferentiate, RoastTAP.Fiducial.Time,
                        ptsData.Item1.Last(),
                        0.00167, 50, 20, out tmpResult);
                }
                catch (Exception e)
                {
                    LLog.AppLog.Error(e.Message);
                }

                return tmpResult;
            }

            {
                // Same crossing search over _pointsCurve, between the TAP time and the last
                // point's time.
                ptsData = FiducialsToArray();

                Func<double, double> poly = FiducialRootInterpolate;
                Func<double, double> polyDifferentiate = FiducialRootDifferentiate;

                tmpResult = 0;
                try
                {
                    // A curve of fewer than five points has no spline: the search gives 0.
                    var MinusC = ptsData.Item2.Select(x => x - Temp2Find).ToArray();
                    _pointsRootSpline = CubicSpline.InterpolateAkimaSorted(ptsData.Item1, MinusC);
                    RobustNewtonRaphson.TryFindRoot(poly, polyDifferentiate, RoastTAP.Fiducial.Time,
                        ptsData.Item1.Last(), 0.00167, 50, 20, out tmpResult);
                }
                catch (Exception e)
                {
                    LLog.AppLog.Error(e.Message);
                }

                return tmpResult;
            }
        }

        public void ConvertToAnchors()
        {
            // Approximated is set before GenerateSpline so that later UpdateAnchorCurve and
            // ExtractMetrics calls take the marker path. The error band is 0.5 of the curve's
            // temperature units.
            Approximated = true;

            double defaultThreshold = 0.5;
            GenerateSpline(defaultThreshold);
        }

        public void ConvertToPoints()
        {
            // Clears the lists in place rather than setting them to null, so MarkerPoints stays
            // non-null and empty.
            Approximated = false;

            _anchorCurve?.Clear();
            MarkerPoints?.Clear();
        }

        public void GenerateSpline(double degerrorband)
        {
            // Requires RoastEnd, a non-empty _pointsCurve and _bcEstimate. Markers are placed by
            // bisection: a candidate at maxX, the midpoint of minX to the end, is kept if the
            // marker spline stays within degerrorband of _bcEstimate at 0.3 steps over minX to
            // maxX.
            var roastEndTime = RoastEnd.Fiducial.Time;
            double minX = 0;
            double maxX = (roastEndTime - minX) / 2;

            MarkerPoints = new List<ValueAtTimePoint>();
            // Add the beginning and the end and initial guess in
            MarkerPoints.Add(new ValueAtTimePoint(_pointsCurve[0].Time, _pointsCurve[0].ResultValue));
            // The last curve point becomes a marker only when InRange with 0.03 says it is not at
            // the end time, so two markers do not crowd the end.
            if (!roaster_core.Globals.CoreCommon.InRange(RoastEnd.Fiducial.Time, _pointsCurve[_pointsCurve.Count - 1].Time, 0.03))
                MarkerPoints.Add(new ValueAtTimePoint(_pointsCurve[_pointsCurve.Count - 1].Time,
                    _pointsCurve[_pointsCurve.Count - 1].ResultValue));
            MarkerPoints.Add(new ValueAtTimePoint(RoastEnd.Fiducial.Time, RoastEnd.Fiducial.ResultValue));

            var optimalFit = false;
            while (optimalFit == false)
            {
                var tmpP = new ValueAtTimePoint(maxX, PointsInterpolate(maxX));
                MarkerPoints.Add(tmpP);
                MarkerPoints.Sort();

                var ptsData = AnchorPoints2Array();
                // Fewer than five markers use a natural spline and more use Akima, matching the
                // more-than-four rule used elsewhere.
                if (ptsData.Item2.Length < 5)
                    _anchorPSpline = CubicSpline.InterpolateNaturalSorted(ptsData.Item1, ptsData.Item2);
                else
                    _anchorPSpline = CubicSpline.InterpolateAkimaSorted(ptsData.Item1, ptsData.Item2);

                double x;
                var resolution = APPROXIMATE_RESOLUTION;

                double f;
                var successfulFit = true;
                // Only the window from minX to maxX is checked; earlier passes already accepted
                // the part before minX.
                for (x = minX; x <= maxX; x += resolution)
                {
                    f = _anchorPSpline.Interpolate(x);

                    if (Math.Abs(_bcEstimate.Interpolate(x) - f) > degerrorband)
                    {
                        successfulFit = false;
                        break;
                    }
                }

                // A failed candidate is removed and the window halves toward minX. Once the window
                // is 0.3 or narrower, minX steps forward by 0.3 and maxX resets to the midpoint of
                // what remains.
                if (successfulFit == false)
                {
                    MarkerPoints.Remove(tmpP);
                    if (maxX > minX && maxX - minX > APPROXIMATE_RESOLUTION)
                    {
                        maxX = (maxX - minX) / 2 + minX;
                    }
                    else
                    {
                        minX += APPROXIMATE_RESOLUTION;
                        maxX = (roastEndTime - minX) / 2 + minX;
                    }
                }
                else if (roastEndTime - minX > APPROXIMATE_RESOLUTION)
                {
                    minX = maxX;
                    maxX = (roastEndTime - minX) / 2 + minX;
                }
                else
                {
                    // The loop ends only after a successful fit, so _anchorPSpline here includes
                    // every kept marker.
                    optimalFit = true;
                }
            }

            // Resampled every 0.3 from 0 to the end time, which is coarser than
            // UpdateAnchorCurve's 0.05 step.
            _anchorCurve = new List<ValueAtTimePoint>();
            for (double x = 0; x <= roastEndTime; x += APPROXIMATE_RESOLUTION)
                _anchorCurve.Add(new ValueAtTimePoint(x, _anchorPSpline.Interpolate(x)));
        }

        /// <summary>
        /// The anchor and points helpers return 0 when their spline is not built; event
        /// temperatures and root searches then see that 0.
        /// </summary>
        public double AnchorInterpolate(double TimeVar)
        {
            if (_anchorPSpline != null)
                return _anchorPSpline.Interpolate(TimeVar);

            return 0;
        }

        public double AnchorDifferentiate(double TimeVar)
        {
            if (_anchorPSpline != null)
                return _anchorPSpline.Differentiate(TimeVar);

            return 0;
        }

        public double AnchorDifferentiate2(double TimeVar)
        {
            if (_anchorPSpline != null)
                return _anchorPSpline.Differentiate2(TimeVar);

            return 0;
        }

        public double AnchorRootInterpolate(double TimeVar)
        {
            if (_anchorRootSpline != null)
                return _anchorRootSpline.Interpolate(TimeVar);

            return 0;
        }

        public double AnchorRootDifferentiate(double TimeVar)
        {
            if (_anchorRootSpline != null)
                return _anchorRootSpline.Differentiate(TimeVar);

            return 0;
        }

        /// <summary>
        /// Returns (times, temperatures) from _anchorCurve, or two null arrays when it has not been
        /// built.
        /// </summary>
        public Tuple<double[], double[]> AnchorCurve2Array()
        {
            Tuple<double[], double[]> ptsData;
            var DegreesFList = new List<double>();
            var TimeList = new List<double>();
            if (_anchorCurve != null)
            {
                foreach (var fid in _anchorCurve)
                {
                    DegreesFList.Add(fid.ResultValue);
                    TimeList.Add(fid.Time);
                }

                ptsData = new Tuple<double[], double[]>(TimeList.ToArray(), DegreesFList.ToArray());
            }
            else
            {
                ptsData = new Tuple<double[], double[]>(null, null);
            }

            return ptsData;
        }

        public double PointsInterpolate(double TimeVar)
        {
            if (_bcEstimate != null)
                return _bcEstimate.Interpolate(TimeVar);

            return 0;
        }

        public double PointsDifferentiate(double TimeVar)
        {
            if (_bcEstimate != null)
                return _bcEstimate.Differentiate(TimeVar);

            return 0;
        }

        public double PointsDifferentiate2(double TimeVar)
        {
            if (_bcEstimate != null)
                return _bcEstimate.Differentiate2(TimeVar);

            return 0;
        }

        /// <summary>
        /// For each ascending interval that contains LookupValue, picks the nearer end's index,
        /// with ties going to the right end. Later intervals overwrite earlier ones, and intervals
        /// of zero width are skipped. For example, [0, 1, 2] with 1.3 gives 1 and with 0.5 gives 1.
        /// The result is -1 when the value lies outside the array or the array has fewer than two
        /// entries.
        /// </summary>
        public static int LocateIndex(double[] LookupArray, double LookupValue)
        {
            var returnResult = -1;

            for (var index = 0; index < LookupArray.Length - 1; index++)
                if (LookupValue >= LookupArray[index] && LookupValue <= LookupArray[index + 1] &&
                    LookupArray[index + 1] - LookupArray[index] > 0)
                {
                    var differenceRight = Math.Abs(LookupValue - LookupArray[index]);
                    var differenceLeft = Math.Abs(LookupArray[index + 1] - LookupValue);

                    returnResult = differenceRight < differenceLeft ? index : index + 1;
                }

            return returnResult;
        }
    }
}

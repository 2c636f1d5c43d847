/*
 * Extension helpers for roast data, collections, strings and tags, all stateless apart from one
 * constant. Time-point sequences are split into parallel time and value arrays and joined back:
 * ConvertToRelTimePoints splits with SeparateValuesIntoRelTimePointsArrays and rejoins with
 * CombineTimePointsAndValues. SubSample uses the array form with LocateIndex to pick the points
 * nearest to evenly spaced times. Three methods update a collection from new items: one clears and
 * refills, one edits position by position, and one adds and removes by equality. Other helpers
 * parse strings leniently, swap bytes, and fill tag names, addresses and descriptions from
 * attributes by reflection.
 */
using roaster_core.FileFormats;
using LSRBeijeriXCFLib;
using LSRBeijeriXCFLib.Globals;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Beijer.OPCInterface;
using roaster_core.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Mail;

namespace roaster_core.InterfaceLibrary.Common
{
    public static class Extensions
    {
        /// <summary>
        /// Distance, in the same units as the point's Time, between the TAP point and each sentinel
        /// placed on either side of it.
        /// </summary>
        private static readonly double SENTINALTIME_OFFSET = 0.075;

        /// <summary>
        /// Adds each of the items to the end of the collection, in order.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            roaster_core.Utils.Extensions.AddRange(collection, items);
        }

        /// <summary>
        /// Returns a copy of the data with two sentinel points inserted around the tap point,
        /// one just before and one just after it in time, both offset in temperature
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ObservableCollection<MetaValueAtTimePoint> AddTapVirtualSentinals(this ObservableCollection<MetaValueAtTimePoint> data)
        {
            // Null or empty input is returned as the same instance, not as a copy.
            if (data == null || data.Count == 0) return data;
            ObservableCollection<MetaValueAtTimePoint> retVal = new ObservableCollection<MetaValueAtTimePoint>(data);
            // Only the first TAP point gets sentinels; any later TAP points are left as they are.
            var TAPPoint = data.FirstOrDefault(point => point.PointType == AnnotationType.TAP);
            if (TAPPoint != null)
            {
                int tapPointAt = retVal.IndexOf(TAPPoint);
                // Sentinels are added only when TAP has a neighbour on both sides, so a TAP point
                // at the first or last index gets none.
                if (tapPointAt > 0 && tapPointAt < retVal.Count - 1)
                {
                    MetaValueAtTimePoint newSentinal = new MetaValueAtTimePoint(TAPPoint.Time - SENTINALTIME_OFFSET, TAPPoint.ResultValue + Globals.GeneralConstants.SENTINAL_TEMPOFFSET);
                    MetaValueAtTimePoint newSentinal2 = new MetaValueAtTimePoint(TAPPoint.Time + SENTINALTIME_OFFSET, TAPPoint.ResultValue + Globals.GeneralConstants.SENTINAL_TEMPOFFSET);
                    // Inserting at TAP's index puts the first sentinel before it and moves TAP up
                    // one; so tapPointAt + 2 is just after TAP. Example: TAP at index 3 with Time
                    // 5.0 ends up at index 4, with sentinels at 4.925 (index 3) and 5.075 (index
                    // 5).
                    retVal.Insert(tapPointAt, newSentinal);
                    retVal.Insert(tapPointAt + 2, newSentinal2);
                }
            }

            return retVal;
        }

        /// <summary>
        /// A null collection throws; a null newItems still clears it and leaves it empty. Only a
        /// List or an ObservableCollection is sorted afterwards; any other collection keeps the
        /// order in which the items were added.
        /// </summary>
        public static void ClearReplaceSort<T>(this ICollection<T> collection, IEnumerable<T> newItems) where T : IComparable<T>
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            collection.Clear();
            if (newItems == null)
            {
                return;
            }
            foreach (var i in newItems)
            {
                collection.Add(i);
            }
            if (collection is List<T>)
            {
                (collection as List<T>).Sort();
            }
            else if (collection is ObservableCollection<T>)
            {
                (collection as ObservableCollection<T>).Sort();
            }
        }
        /// <summary>
        /// Pairs the i-th time with the i-th value. The result's length follows the time sequence,
        /// and nothing is built until the result is enumerated. Either sequence being null gives
        /// null.
        /// </summary>
        public static IEnumerable<MetaValueAtTimePoint> CombineTimePointsAndValues(this (IEnumerable<double>, IEnumerable<double>) arrays)
        {
            if (arrays.Item1 == null || arrays.Item2 == null) return null;
            return arrays.Item1.Select((t, i) => new MetaValueAtTimePoint(t, arrays.Item2.ElementAt(i)));
        }
        public static IEnumerable<ValueAtDateTimePoint> CombineTimePointsAndValues(this (IEnumerable<DateTime>, IEnumerable<double>) arrays)
        {
            if (arrays.Item1 == null || arrays.Item2 == null) return null;
            return arrays.Item1.Select((t, i) => new ValueAtDateTimePoint(t, arrays.Item2.ElementAt(i)));
        }
        /// <summary>
        /// Times become minutes since the first point. Null input gives null, because both arrays
        /// come back null.
        /// </summary>
        public static IEnumerable<MetaValueAtTimePoint> ConvertToRelTimePoints(this IEnumerable<ValueAtDateTimePoint> temschedule)
        {
            var arrays = temschedule.SeparateValuesIntoRelTimePointsArrays();
            return ((IEnumerable<double>)arrays.Item1, (IEnumerable<double>)arrays.Item2).CombineTimePointsAndValues();
        }

        /// <summary> Usage: var ltr = new double[] { 1, 4, 5, 8 };  int indexOfClosest = ltr.LocateIndex(3); 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="LookupArray"></param>
        /// <param name="LookupValue"></param>
        /// <returns></returns>
        public static int LocateIndex<T>(this T[] LookupArray, T LookupValue) where T : IComparable<T>
        {
            // Stays -1 when the value lies outside the array's range or the array has fewer than
            // two elements.
            int Location = -1;
            for (int i = 0; i < LookupArray.Length - 1; i++)
            {
                // The array is read as ascending pairs that bracket the value. The loop does not
                // stop at a match, so a later bracket that also matches sets the result.
                if (LookupValue.CompareTo(LookupArray[i]) >= 0 && LookupValue.CompareTo(LookupArray[i + 1]) <= 0)
                {
                    Location = Math.Abs(Convert.ToDouble(LookupValue) - Convert.ToDouble(LookupArray[i])) <
                               Math.Abs(Convert.ToDouble(LookupArray[i + 1]) - Convert.ToDouble(LookupValue)) ? i : i + 1;

                }
            }
            return Location;
        }

        /// <summary> Makes baseCollection match newItems. Uses add/remove instead of using Clear and repopulating, thus providing for better event handling and data binding
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="baseCollection"></param>
        /// <param name="newItems"></param>
        public static void MatchWith<T>(this ICollection<T> baseCollection, IEnumerable<T> newItems) where T : IComparable<T>
        {
            // Elements are compared with Equals, not CompareTo, and the result is not sorted.
            if (baseCollection == null)
            {
                throw new ArgumentNullException("baseCollection");
            }
            if (newItems == null)
            {
                return;
            }
            var newCollection = newItems.ToList();
            int index = 0;
            foreach (var i in newCollection)
            {
                if (index < baseCollection.Count)
                {
                    // A mismatch replaces the element in place for lists; other collections remove
                    // it and append the new one at the end, so their order is only right when
                    // mismatches come at the tail.
                    if (!baseCollection.ElementAt(index).Equals(i))
                    {
                        if (baseCollection is IList<T> list)
                        {
                            list[index] = i;
                        }
                        else
                        {
                            baseCollection.Remove(baseCollection.ElementAt(index));
                            baseCollection.Add(i);
                        }
                    }
                }
                else
                {
                    baseCollection.Add(i);
                }
                index++;
            }
            // Extra trailing elements are removed from the end. Example: base [a, b, c, d] with
            // new [a, x] gives b replaced by x, then d and c removed, which leaves [a, x].
            while (baseCollection.Count > newCollection.Count)
            {
                baseCollection.Remove(baseCollection.Last());
            }
        }

        /// <summary>
        /// Null, empty or unparseable text gives 0. Invariant culture with NumberStyles.Any accepts
        /// group separators and a leading currency sign, so "1,234.5" parses as 1234.5.
        /// </summary>
        public static double ParseDouble(this string s)
        {
            double value = 0;
            if (string.IsNullOrEmpty(s))
            {
                return 0;
            }
            double.TryParse(s, NumberStyles.Any,
                CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Same rules as ParseDouble: null, empty or unparseable text gives 0.
        /// </summary>
        public static int ParseInt(this string s)
        {
            int value = 0;
            if (string.IsNullOrEmpty(s))
            {
                return 0;
            }
            int.TryParse(s, NumberStyles.Any,
                CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>
        /// Null, empty or malformed text gives null instead of throwing.
        /// </summary>
        public static Version ParseVersion(this string s)
        {
            Version value = null;
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            Version.TryParse(s, out value);
            return value;
        }

        /// <summary>
        /// Null input gives a pair of nulls; otherwise the times and values come back in two arrays
        /// of the same order and length.
        /// </summary>
        public static (DateTime[], bool[]) SeparateValuesIntoDateBoolArrays(this IEnumerable<BoolAtDateTimePoint> temschedule)
        {
            return temschedule == null ? (null, null) : (temschedule.Select(apoint => apoint.Time).ToArray(), temschedule.Select(apoint => apoint.ResultValue).ToArray());
        }
        public static (DateTime[], double[]) SeparateValuesIntoDateTimePointsArrays(this IEnumerable<ValueAtDateTimePoint> temschedule)
        {
            return temschedule == null ? (null, null) : (temschedule.Select(apoint => apoint.Time).ToArray(), temschedule.Select(apoint => apoint.ResultValue).ToArray());
        }
        public static (double[], double[]) SeparateValuesIntoRelTimePointsArrays(this IEnumerable<ValueAtDateTimePoint> temschedule)
        {
            if (temschedule == null) return (null, null);
            // Each time is measured from the first point in minutes. Example: 10:00:00 and
            // 10:01:30 become 0 and 1.5. Empty input gives empty arrays.
            double[] times_arr = temschedule.Select(apoint => (apoint.Time - temschedule.First().Time).TotalMinutes).ToArray();
            double[] value_arr = temschedule.Select(apoint => apoint.ResultValue).ToArray();
            return (times_arr, value_arr);
        }
        public static (double[], double[]) SeparateValuesIntoTimePointsArrays<T>(this IEnumerable<T> temschedule) where T : ValueAtTimePointBase<T>
        {
            return (temschedule == null) ? (null, null) : (temschedule.Select(apoint => apoint.Time).ToArray(), temschedule.Select(apoint => apoint.ResultValue).ToArray());
        }

        /// <summary>
        /// Keeps the first and last points and adds, for each of sampleSize - 2 evenly spaced times
        /// between them, the interior point whose time is nearest. A sampleSize of zero or less
        /// returns a full copy, and null data returns an empty collection.
        /// </summary>
        public static ObservableCollection<T> SubSample<T>(this ICollection<T> data, int sampleSize) where T : ValueAtTimePointBase<T>
        {
            if (data == null || data.Count == 0 || sampleSize <= 0)
            {
                return data == null ? new ObservableCollection<T>() : new ObservableCollection<T>(data);
            }
            if (sampleSize == 1)
            {
                return new ObservableCollection<T> { data.First() };
            }
            if (sampleSize == 2)
            {
                return new ObservableCollection<T> { data.First(), data.Last() };
            }
            ObservableCollection<T> retVal = new ObservableCollection<T> { data.First(), data.Last() };
            var arrays = data.SeparateValuesIntoTimePointsArrays();
            // Example: times 0 to 10 with sampleSize 3 give a step of 5. The only interior time is
            // 5, and the loop ends when sampleTime reaches 10.
            double timeStep = (data.Last().Time - data.First().Time) / (sampleSize - 1);
            double sampleTime = data.First().Time + timeStep;
            while (sampleTime < data.Last().Time)
            {
                int sampleIndex = arrays.Item1.LocateIndex(sampleTime);
                // LocateIndex results of -1, 0 or the last index are skipped, because those ends
                // are already in the result.
                if (sampleIndex > 0 && sampleIndex < data.Count - 1)
                {
                    retVal.Add(data.ElementAt(sampleIndex));
                }
                sampleTime += timeStep;
            }
            // Interior points are appended after the two end points, so sorting puts them in
            // order.
            retVal.Sort();
            return retVal;
        }

        public static ushort SwapBytes(this uint x)
        {
            // Swaps the bytes inside each 16-bit half, then keeps only the low half. Example:
            // 0x1234 gives 0x3412, and 0x11223344 gives 0x4433.
            return (ushort)((x & 0xff00ff00) >> 8 | (x & 0x00ff00ff) << 8);
        }

        public static ushort SwapBytes(this ushort x)
        {
            return SwapBytes((uint)x);
        }

        /// <summary>
        /// Add and remove are worked out by default equality as sets, so a value repeated in
        /// newItems is added once. Example: base [1, 3] with new [1, 2] adds 2 and removes 3, which
        /// leaves [1, 2]; that is already in order, so no sort runs.
        /// </summary>
        public static void SyncWith<T>(this ICollection<T> baseCollection, IEnumerable<T> newItems) where T : IComparable<T>
        {
            if (baseCollection == null)
            {
                throw new ArgumentNullException("baseCollection");
            }
            if (newItems == null)
            {
                return;
            }
            var n = newItems.ToList();
            var b = baseCollection.ToList();
            var toAdd = n.Except(b).ToList();
            var toRemove = b.Except(n).ToList();
            foreach (var i in toAdd)
            {
                baseCollection.Add(i);
            }
            foreach (var i in toRemove)
            {
                baseCollection.Remove(i);
            }
            bool wasSorted = true;
            // Sorting happens only when some neighbouring pair is out of order, and then only for
            // a List or an ObservableCollection.
            for (int i = 1; i < baseCollection.Count; i++)
            {
                if (baseCollection.ElementAt(i - 1).CompareTo(baseCollection.ElementAt(i)) > 0)
                {
                    wasSorted = false;
                    break;
                }
            }
            if (!wasSorted)
            {
                if (baseCollection is List<T>)
                {
                    (baseCollection as List<T>).Sort();
                }
                else if (baseCollection is ObservableCollection<T>)
                {
                    (baseCollection as ObservableCollection<T>).Sort();
                }
            }
        }

        /// <summary>
        /// Unlike SubSample, null input gives null rather than an empty collection.
        /// </summary>
        public static ObservableCollection<T> ToOC<T>(this IEnumerable<T> data)
        {
            if (data == null) return null;
            return new ObservableCollection<T>(data);
        }

        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // A negative maxLength makes Substring throw.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }
        public static void UpdateAnnotation(this RoastAnnotation annotation, string text, string time, double degrees)
        {
            annotation.Text = text;
            // The time string goes through LCE.ToTimeMinutes, and the fiducial is set to that time
            // and the given degrees.
            annotation.Fiducial.Set(LCE.ToTimeMinutes(time), degrees); ;
            annotation.Visible = true;
        }

        /* This method uses reflection to update the data names/descriptions/dataAddresses of all TagElement
         * properties in a class using the TagAttribute associated with the property
         */
        public static void UpdateNames<T>(this T anyType) where T : class
        {
            // Reads every public property of the runtime type. The attribute is looked up by
            // property name through T, and only TagElement values are changed.
            var properties = anyType.GetType().GetProperties();
            foreach (var propertyi in properties)
            {
                var tagpropertyvaluei = propertyi.GetValue(anyType);

                if (tagpropertyvaluei is TagElement)
                {
                    var tagElement = tagpropertyvaluei as TagElement;
                    var tagName = TagAttribute.GetAttributeCustom<T>(propertyi.Name).TagName;
                    // An empty or missing TagName in the attribute falls back to the property's
                    // own name.
                    tagElement.TagName = string.IsNullOrEmpty(tagName) ? propertyi.Name : tagName;
                    tagElement.DeviceDataAddress = TagAttribute.GetAttributeCustom<T>(propertyi.Name).TagAddress;
                    tagElement.TagDescription = TagAttribute.GetAttributeCustom<T>(propertyi.Name).TagDescription;
                    // Only LSROPCTag values also have the attribute's Writable flag copied.
                    if (tagpropertyvaluei is LSROPCTag)
                    {
                        (tagpropertyvaluei as LSROPCTag).Writeable = TagAttribute.GetAttributeCustom<T>(propertyi.Name).Writable;
                    }
                }
            }
        }

        public static void UpdatePoints<T>(this ICollection<T> collection, IEnumerable<T> newItems) where T : IComparable<T>
        {
        }
    }
}

/*
 * Collects extension methods used across the roaster code: collection helpers for lists and
 * ObservableCollection, blocking waits that poll Modbus tags until a value condition holds or a
 * timeout passes, and searches and midpoint builders over MetaValueAtTimePoint lists. The
 * ObservableCollection helpers change the collection with Add, RemoveAt and Move one item at a
 * time, so each change raises its own change notification rather than one reset. The wait methods
 * run on the calling thread, sleep between polls, refresh the tag before each new check and log
 * progress through LLog.AppLog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using LoringLoggingStatic;
using roaster_core.FileFormats;

namespace roaster_core.Utils
{
    public static class Extensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> list)
        {
            foreach (var item in list)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Returns the first matching position scanning from 0, or -1 when nothing matches or the
        /// list is empty.
        /// </summary>
        public static int FindIndex<T>(this IList<T> list, Predicate<T> predicate)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i])) return i;
            }

            return -1;
        }

        /// <summary>
        /// A generic iterator. Provides simple way to iterate over Enumerator or List of some type and provide
        /// anonymous delegate for it
        ///
        /// Example
        ///    (new int[]{3,2,1}).ForEach(number => Console.Out.WriteLine(number));
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumeration"></param>
        /// <param name="action"></param>
        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (T item in enumeration)
            {
                action(item);
            }
        }

        public static int GetValidIndex<T>(this IList<T> array, int index)
        {
            // Clamps into range: with 5 items, 7 becomes 4 and -3 becomes 0. An empty list gives
            // Min(index, -1) and then Max(0, -1) = 0, which is not a valid index there.
            return Math.Max(0, Math.Min(index, array.Count - 1));
        }

        public static bool IsEmpty<T>(this IEnumerable<T> collection)
        {
            // Unlike IsValidIndex, a null collection throws instead of counting as empty.
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }


            return !collection.Any();
        }

        public static bool IsNullOrEmpty(this string a_string)
        {
            return string.IsNullOrEmpty(a_string);
        }

        public static bool IsValidIndex<T>(this IList<T> array, int index)
        {
            // A null list yields false rather than throwing, and TryGetValue relies on this.
            return array != null && index >= 0 && index < array.Count;
        }

        public static void RemoveAll<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            // Walking backward means RemoveAt only shifts items already visited, so no element is
            // skipped.
            for (var i = collection.Count - 1; i >= 0; i--)
            {
                if (predicate(collection[i]))
                {
                    collection.RemoveAt(i);
                }
            }
        }



        public static void Sort<T>(this ObservableCollection<T> collection) where T : IComparable<T>
        {
            // OrderBy is a stable sort; the loop then reorders the existing collection instance in
            // place with Move instead of replacing its contents.
            var sorted = collection.OrderBy(x => x).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                // The search starts at i, since positions before i are already final, so each
                // Move only pulls an item forward into place.
                var j = i;
                while (!EqualityComparer<T>.Default.Equals(collection[j], sorted[i])) j++;
                collection.Move(j, i);
            }
        }


        public static void Sort<T>(this ObservableCollection<T> collection, Func<T, T, int> deviceCompare)
        {
            var collectionList = collection.ToList();
            // List.Sort is unstable, so items the comparer rates equal may end in any relative
            // order.
            collectionList.Sort(new Comparison<T>(deviceCompare));
            for (var i = 0; i < collectionList.Count; i++)
            {
                // IndexOf looks up where each item currently sits so Move can pull it to position
                // i; every step is a linear search.
                collection.Move(collection.IndexOf(collectionList[i]), i);
            }
        }


        public static bool TryGetValue<T>(this IList<T> array, int index, out T value)
        {
            if (array.IsValidIndex(index))
            {
                value = array[index];
                return true;
            }

            // An out-of-range index or a null list leaves value at default(T), for example 0 for
            // int or null for a reference type.
            value = default(T);
            return false;
        }

        public static bool WaitAnalogGTE(
            this roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs.MB_Tag<ushort> analogTag,
            ushort testValue, int TimeOutMS = 60000)
        {
            DateTime now = DateTime.UtcNow;
            // A disconnected tag returns false at once, before any log line or polling.
            if (!analogTag.MB_Conn.IsConnected)
                return false;
            TimeSpan totalTime;
            bool success = false;
            LLog.AppLog.Info($@"TEST: Waiting {(TimeOutMS / 1000.0).ToString("0.00")} sec. {analogTag.TagName} to be {testValue}");
            success = false;
            totalTime = DateTime.UtcNow - now;
            // The first check uses the tag's current Value before any Refresh, so a condition
            // already met succeeds without a read; the limit is elapsed wall time, not a poll
            // count.
            while (analogTag.Value < testValue && totalTime.TotalMilliseconds < TimeOutMS)
            {
                analogTag.Refresh();
                // Rounding to whole seconds makes this true on every 100 ms poll while elapsed
                // time is within about half a second of a multiple of 10, such as from 0 to 0.5 s
                // and from 9.5 to 10.5 s, so progress lines come in bursts.
                if (Math.Round(totalTime.TotalSeconds, 0) % 10 == 0)
                {
                    LoringLoggingStatic.LLog.AppLog.Info(
                        $@"Refresh {analogTag.TagName} {analogTag} waited {totalTime.TotalSeconds:F1} until >= {
                                testValue
                            }");
                }

                Thread.Sleep(100);
                totalTime = DateTime.UtcNow - now;
            }

            // Value is read once more after the loop, so a condition met on the last poll still
            // counts even if time ran out.
            if (analogTag.Value >= testValue)
            {
                success = true;
            }

            if (success)
            {
                LLog.AppLog.Info($@"Success {analogTag.TagName} = {testValue} in {totalTime.TotalMilliseconds} ms");
            }
            else
            {
                LLog.AppLog.Error(
                    $@"Timeout waiting for {analogTag.TagName} >= {testValue} in {
                            totalTime.TotalMilliseconds
                        } ms""");
            }

            return success;
        }

        public static bool WaitAnalogLTE(
            this roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs.MB_Tag<ushort> analogTag,
            ushort testValue, int TimeOutMS = 60000)
        {
            DateTime now = DateTime.UtcNow;
            if (!analogTag.MB_Conn.IsConnected)
                return false;
            TimeSpan totalTime;
            bool success = false;
            LLog.AppLog.Info($@"TEST: Waiting {TimeOutMS / 1000.0:0.00} sec.{analogTag.TagName} to be {testValue}");
            success = false;
            totalTime = DateTime.UtcNow - now;
            // Unlike WaitAnalogGTE, the value is held in a local that is only updated after each
            // Refresh, so the loop test and the final check use the same reading.
            ushort currentValue = analogTag.Value;
            while (currentValue > testValue && totalTime.TotalMilliseconds < TimeOutMS)
            {
                analogTag.Refresh();
                currentValue = analogTag.Value;
                totalTime = DateTime.UtcNow - now;
                if (Math.Round(totalTime.TotalSeconds, 0) % 10 == 0)
                {
                    LoringLoggingStatic.LLog.AppLog.Info(
                        $@"Refresh {analogTag} waited {totalTime.TotalSeconds:F1} until <= {testValue}");
                }

                Thread.Sleep(100);
                totalTime = DateTime.UtcNow - now;
            }

            if (currentValue <= testValue)
            {
                success = true;
            }

            if (success)
            {
                LLog.AppLog.Info($@"Success {analogTag.TagName} = {testValue} in {totalTime.TotalMilliseconds} ms");
            }
            else
            {
                LLog.AppLog.Error(
                    $@"Timeout waiting for {analogTag.TagName} <= {testValue} in {
                            totalTime.TotalMilliseconds
                        } ms""");
            }

            return success;
        }


        public static bool WaitForBoolTagToBe(
            this roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs.MB_Tag<bool> boolTag, bool boolTest,
            int TimeOutMS = 60000)
        {
            DateTime now = DateTime.UtcNow;
            if (!boolTag.MB_Conn.IsConnected)
                return false;
            TimeSpan totalTime;
            bool success = false;
            LLog.AppLog.Info($@"BoolTag: {boolTag.TagName} Wait {TimeOutMS / 1000.0:F2} sec. for {boolTag.TagName} to be {boolTest}");
            success = false;
            totalTime = DateTime.UtcNow - now;
            // Polls once per second and logs on every iteration, so the default 60 s timeout can
            // write about 60 waiting lines.
            while (boolTag.Value != boolTest && totalTime.TotalMilliseconds < TimeOutMS)
            {
                LLog.AppLog.Info($@"	Waiting {totalTime.TotalSeconds:F2} sec. {boolTag.TagName} to be {boolTest}");
                boolTag.Refresh();
                Thread.Sleep(1000);
                totalTime = DateTime.UtcNow - now;
            }

            // Success is taken from the value after the loop, so a match on the final poll counts
            // even when the time limit was reached.
            success = boolTag.Value == boolTest;
            LLog.AppLog.Info($"{(success ? "Success" : "Timeout")} {boolTag.TagName} = {boolTest} in {totalTime.TotalSeconds} sec.");
            return success;
        }

        public static MetaValueAtTimePoint ApproximatelyMatchesAnchorPointTimeAndValue(
            this IEnumerable<MetaValueAtTimePoint> searchList, MetaValueAtTimePoint vtp)
        {
            if (searchList == null) return null;
            if (vtp == null) return null;
            // Returns the first point that is either == vtp or close in time and value according
            // to IsApproximatelyTimeNValue; a null list, a null vtp or no match gives null.
            return searchList.Where((p) => p == vtp || p.IsApproximatelyTimeNValue(vtp)).FirstOrDefault();
        }

        public static bool HasA(this IEnumerable<MetaValueAtTimePoint> searchList, MetaValueAtTimePoint vtp)
        {
            if (searchList == null) return false;
            if (vtp == null) return false;
            // Works like the approximate search above but uses the MatchesTimeNValue test and
            // returns only whether a match exists.
            return searchList.Any((p) => p == vtp || p.MatchesTimeNValue(vtp));
        }

        public static MetaValueAtTimePoint Contains(
            this IEnumerable<MetaValueAtTimePoint> searchList, AnnotationType type2Find)
        {
            if (searchList == null) return null;
            // AnnotationType.NONE is never searched for, so points of that type cannot be found
            // this way.
            if (type2Find == AnnotationType.NONE) return null;
            return searchList.Where((p) => p.PointType == type2Find).FirstOrDefault();
        }
        
        public static MetaValueAtTimePoint CalculateMidpoint(
            this MetaValueAtTimePoint point1, MetaValueAtTimePoint point2, Func<double, double> lookupFunction = null)
        {
            if (lookupFunction == null)
            {
                // The default lookup ignores its time argument and averages the two ResultValues;
                // it captures point1 and point2 but is only called after the null check below.
                lookupFunction = (Func<double, double>) (value1 =>
                    (point1.ResultValue + point2.ResultValue) / 2.0);
            }

            if (point1 == null || point2 == null)
                throw new ArgumentNullException("Both points must be non-null");
            // Example: points at times 10 and 20 with values 100 and 140 give a midpoint at time
            // 15 with value 120 under the default lookup.
            var interval = (point1.Time + point2.Time) / 2.0;
            var value = lookupFunction(interval);
            return new MetaValueAtTimePoint(interval, value);
        }

        public static IEnumerable<MetaValueAtTimePoint> CreateMidPoints(
            this IEnumerable<MetaValueAtTimePoint> pointsBasis, Func<double, double> lookupFunction = null)
        {
            if (pointsBasis == null) throw new ArgumentNullException("pointsBasis");
            var midpoints = new List<MetaValueAtTimePoint>();
            // Sorting by time first puts each midpoint between time-adjacent points whatever the
            // input order; n points give n - 1 midpoints, and zero or one point gives an empty
            // result.
            var points = pointsBasis.OrderBy((p) => p.Time).ToList();
            for (var index = 0; index < points.Count - 1; ++index)
            {
                var point1 = points[index];
                var point2 = points[index + 1];
                var midpoint = point1.CalculateMidpoint(point2, lookupFunction);
                midpoints.Add(midpoint);
            }

            return midpoints.AsEnumerable<MetaValueAtTimePoint>();
        }
    }
}

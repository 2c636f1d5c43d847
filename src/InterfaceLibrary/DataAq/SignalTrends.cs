/*
 * SignalTrends registers analog and digital trend arrays under their series names and under one
 * running index that both kinds share. Indices are therefore unique across both kinds. Example:
 * adding analog A, then digital D, then analog B gives analog indices 0 and 2 and digital index 1.
 */
using System.Collections.Generic;
using roaster_core.FileFormats;

namespace roaster_core.InterfaceLibrary.DataAq
{
    public class SignalTrends
    {
        private Dictionary<string, SignalArray<ValueAtDateTimePoint>> _analogTrends = new Dictionary<string, SignalArray<ValueAtDateTimePoint>>();
        private Dictionary<int, SignalArray<ValueAtDateTimePoint>> _analogItems = new Dictionary<int, SignalArray<ValueAtDateTimePoint>>();
        private Dictionary<string, SignalArray<BoolAtDateTimePoint>> _digitalTrends = new Dictionary<string, SignalArray<BoolAtDateTimePoint>>();
        private Dictionary<int, SignalArray<BoolAtDateTimePoint>> _digitalItems = new Dictionary<int, SignalArray<BoolAtDateTimePoint>>();
        private int _itemCount;

        public Dictionary<string, SignalArray<ValueAtDateTimePoint>> AnalogTrends
        {
            get { return _analogTrends; }
        }

        public int Count
        {
            get { return _itemCount; }
        }

        public Dictionary<string, SignalArray<BoolAtDateTimePoint>> DigitalTrends
        {
            get { return _digitalTrends; }
        }

        public void Add(string seriesName, SignalArray<ValueAtDateTimePoint> item2add)
        {
            // A duplicate series name makes Dictionary.Add throw before the index is used, so
            // Count stays the same.
            _analogTrends.Add(seriesName, item2add);
            _analogItems.Add(_itemCount, item2add);
            ++_itemCount;
        }

        public void Add(string seriesName, SignalArray<BoolAtDateTimePoint> item2add)
        {
            _digitalTrends.Add(seriesName, item2add);
            _digitalItems.Add(_itemCount, item2add);
            ++_itemCount;
        }

        /// <summary>
        /// Only indices handed out to analog series are valid here; any other index throws
        /// KeyNotFoundException.
        /// </summary>
        public SignalArray<ValueAtDateTimePoint> Analogs(int index)
        {
            return _analogItems[index];
        }

        public SignalArray<BoolAtDateTimePoint> Digitals(int index)
        {
            return _digitalItems[index];
        }
        /// <summary>
        /// Gives the tag name for either kind, or null when the index was never assigned.
        /// </summary>
        public string SeriesName(int signal)
        {
            string retVal = null;
            if (_digitalItems.ContainsKey(signal))
            {
                retVal = _digitalItems[signal].TagName;
            }
            if (_analogItems.ContainsKey(signal))
            {
                retVal = _analogItems[signal].TagName;
            }
            return retVal;
        }
    }
}

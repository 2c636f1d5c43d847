/*
 * Keeps a registry of analog (double) and digital (bool) signal arrays, each reachable by series
 * name or by a running index. Both Add overloads store the item under its name and under the
 * current count, then increment the count, so analog and digital items share one index space.
 */
using System.Collections.Generic;

namespace roaster_core.InterfaceLibrary.DataAq
{
    public class SignalArrays
    {
        private Dictionary<int, SignalArray<double>> _analogItems = new Dictionary<int, SignalArray<double>>();
        private Dictionary<int, SignalArray<bool>> _digitalItems = new Dictionary<int, SignalArray<bool>>();
        private Dictionary<string, SignalArray<double>> _analogTrends = new Dictionary<string, SignalArray<double>>();
        private Dictionary<string, SignalArray<bool>> _digitalTrends = new Dictionary<string, SignalArray<bool>>();
        /// <summary>
        /// Next index for either kind; adding analog, digital, analog gives indices 0, 1, 2, so
        /// Analogs(1) throws KeyNotFoundException.
        /// </summary>
        private int _itemCount = 0;
        
        public SignalArray<double> Analogs(int index)
        {
            return _analogItems[index];
        }

        public SignalArray<bool> Digitals(int index)
        {
            return _digitalItems[index];
        }

        public int Count
        {
            get { return _itemCount; }
        }

        public Dictionary<string, SignalArray<double>> AnalogTrends
        {
            get { return _analogTrends; }
        }

        public Dictionary<string, SignalArray<bool>> DigitalTrends
        {
            get { return _digitalTrends; }
        }

        public void Add(string seriesName, SignalArray<double> item2add)
        {
            // Adding by name first means a duplicate name throws before the index map or count
            // changes.
            _analogTrends.Add(seriesName, item2add);
            _analogItems.Add(_itemCount, item2add);
            _itemCount++;
        }

        public void Add(string seriesName, SignalArray<bool> item2add)
        {
            _digitalTrends.Add(seriesName, item2add);
            _digitalItems.Add(_itemCount, item2add);
            _itemCount++;
        }
        
        public string SeriesName(int signal)
        {
            string returnValue = null;
            if (_digitalItems.ContainsKey(signal))
            {
                returnValue = _digitalItems[signal].TagName;
            }

            // Each index belongs to only one kind, so at most one branch matches; an unknown index
            // returns null.
            if (_analogItems.ContainsKey(signal))
            {
                returnValue = _analogItems[signal].TagName;
            }

            return returnValue;
        }
    }
}

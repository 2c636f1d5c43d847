/*
 * SignalArray is a tag whose updates are also kept as a growing list of samples, together with
 * display settings for drawing its trend. Each UpdateValue passes the value to the base tag and
 * then appends it to AllSamples. The indexer reads and writes that list directly.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace roaster_core.InterfaceLibrary.DataAq
{
    public class SignalArray<T> : TagG<T> where T : IComparable<T>
    {

        public bool DataInvalid { get; set; }
        public bool HideTrend { get; set; }
        public bool IsPercent { get; set; }
        public bool IsRoR { get; set; }
        public int LineThickness { get; set; } = 1;
        public Color LineColor { get; set; }
        public bool ShowOnStart { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Grows by one element on every update and is never trimmed here; an index outside it
        /// makes the indexer throw.
        /// </summary>
        public List<T> AllSamples { get; private set; } = new List<T>();
        public SignalArrayType ViewType = SignalArrayType.Double;

        public static int TimePrecision = 3;

        public SignalArray(string TagAddress, string NewTagName, string NewCommonName = "", SignalArrayType sat = SignalArrayType.Double) :
            base(TagAddress, NewTagName, NewCommonName)
        {
            // Trends draw white until LineColor is changed.
            this.LineColor = Color.White;
            this.ViewType = sat;
        }

        /// <summary>
        /// Each update is also kept as the next sample.
        /// </summary>
        public override void UpdateValue(T NewValue, DateTime timestamp)
        {
            base.UpdateValue(NewValue, timestamp);
            AllSamples.Add(NewValue);
        }

        public T this[int idx]
        {
            get { return AllSamples[idx]; }
            set { AllSamples[idx] = value; }
        }
    }
}

using System;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// A marker on a roast curve: its text, whether it is shown, its kind and the point it marks.
    /// Annotations sort by the time of that point.
    /// </summary>
    [Serializable]
    public class RoastAnnotation : IComparable
    {
        int IComparable.CompareTo(object obj)
        {
            RoastAnnotation annotate = (RoastAnnotation)obj;
            if (annotate.Fiducial.Time > Fiducial.Time)
                return -1;
            if (annotate.Fiducial.Time == Fiducial.Time)
                return 0;
            return 1;
        }

        public RoastAnnotation() : this(String.Empty)
        { }

        public RoastAnnotation(string text)
        {
            Text = text;
            Visible = false;
            Fiducial = new MetaValueAtTimePoint();
        }

        public MetaValueAtTimePoint Fiducial { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; }
        public AnnotationType RAType { get; set; }

        /// <summary>
        /// Marks the fiducial point with this annotation's kind.
        /// </summary>
        public void AssignFiducialPointType()
        {
            Fiducial.PointType = RAType;
        }
    }
}

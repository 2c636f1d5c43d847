/*
 * Time-stamped value that also carries an annotation kind, which Set copies along with the base
 * fields and ToString displays.
 */
namespace roaster_core.FileFormats
{
    public class MetaValueAtTimePoint : ValueAtTimePointBase<MetaValueAtTimePoint>
    {
        public MetaValueAtTimePoint() { }

        public MetaValueAtTimePoint(double time, double temp) : base(time, temp) { }

        public AnnotationType PointType { get; set; }

        public override void Set(MetaValueAtTimePoint newPoint)
        {
            base.Set(newPoint);

            PointType = newPoint.PointType;
        }

        public override string ToString()
        {
            // TICK points print only the time and value; any other kind appends its PointType name
            // after the value.
            if (PointType == AnnotationType.TICK) return string.Format("{0}, {1}", Time, ResultValue);

            else return string.Format("{0}, {1}     {2}", Time, ResultValue, PointType);
        }
    }
}

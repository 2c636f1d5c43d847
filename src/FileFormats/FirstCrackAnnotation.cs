namespace roaster_core.FileFormats
{
    /// <summary>
    /// annotation marking the first crack of a roast
    /// </summary>
    public class FirstCrackAnnotation : RoastAnnotation
    {
        /// <summary>
        /// A first crack annotation with no text.
        /// </summary>
        public FirstCrackAnnotation():this(string.Empty) { }
        public FirstCrackAnnotation(string text) : base(text)
        {
            RAType = AnnotationType.FIRST_CRACK;
            // Called after RAType is set, since the fiducial point type is taken from it.
            AssignFiducialPointType();
        }
    }
}

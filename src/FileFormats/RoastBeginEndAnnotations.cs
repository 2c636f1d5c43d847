/*
 * Two annotation kinds that mark a roast's begin and end. Each constructor passes its text to
 * RoastAnnotation, makes the annotation visible and sets its type, then calls
 * AssignFiducialPointType once that type is in place.
 */
using LSRBeijeriXCFLib;

namespace roaster_core.FileFormats
{
    public class RoastBeginAnnotation : RoastAnnotation
    {
        /// <summary>
        /// The parameterless form chains to the text form with empty text, so both paths set the
        /// same state.
        /// </summary>
        public RoastBeginAnnotation() : this(string.Empty) { }
        public RoastBeginAnnotation(string text) : base(text)
        {
            Visible = true;
            RAType = AnnotationType.ROAST_BEGIN;
            AssignFiducialPointType();
        }
    }

    public class RoastEndAnnotation : RoastAnnotation
    {
        public RoastEndAnnotation() : this(string.Empty) { }
        public RoastEndAnnotation(string text) : base(text)
        {
            Visible = true;
            RAType = AnnotationType.ROAST_END;
            AssignFiducialPointType();
        }
    }
}

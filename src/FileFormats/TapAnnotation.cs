/*
 * TAP annotation that is made visible and given type TAP before AssignFiducialPointType runs.
 */
using System;

namespace roaster_core.FileFormats
{
    public class TapAnnotation : RoastAnnotation
    {
        public TapAnnotation() : this(String.Empty)
        { }

        public TapAnnotation(string text) : base(text)
        {
            Visible = true;
            RAType = AnnotationType.TAP;
            AssignFiducialPointType();
        }
    }
}

/*
 * Annotation for second crack: both constructors set the type to SECOND_CRACK, then call
 * AssignFiducialPointType.
 */
using System;

namespace roaster_core.FileFormats
{
    public class SecondCrackAnnotation : RoastAnnotation
    {
        public SecondCrackAnnotation() : this(String.Empty)
        { }

        public SecondCrackAnnotation(string text) : base(text)
        {
            RAType = AnnotationType.SECOND_CRACK;
            AssignFiducialPointType();
        }
    }
}

/*
 * An annotation preset to the colour-change type, with empty text by default.
 */
using System;

namespace roaster_core.FileFormats
{
    public class ColorChangeAnnotation : RoastAnnotation
    {
        public ColorChangeAnnotation() : this(String.Empty) { }

        public ColorChangeAnnotation(string text) : base(text)
        {
            RAType = AnnotationType.COLOR_CHANGE;
            AssignFiducialPointType();
        }
    }
}

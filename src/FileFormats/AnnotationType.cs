/*
 * Kinds of roast annotations, each with display text in a Description attribute; NONE and TICK
 * carry empty text.
 */
using System.ComponentModel;

namespace roaster_core.FileFormats
{
    public enum AnnotationType
    {
        [Description("")]
        NONE,

        [Description("Charge (Return Air)")]
        ROAST_BEGIN,

        [Description("EoR")]
        ROAST_END,

        [Description("TAP")]
        TAP,

        [Description("Color Change")]
        COLOR_CHANGE,

        [Description("1st Crack")]
        FIRST_CRACK,

        [Description("2nd Crack")]
        SECOND_CRACK,

        [Description("")]
        TICK,
    }
}

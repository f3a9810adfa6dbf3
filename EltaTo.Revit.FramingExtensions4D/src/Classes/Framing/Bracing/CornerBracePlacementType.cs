using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// How a corner brace is laid: at a fixed slope from its start, or between the offsets given
    /// at both ends (the slope then follows from them).
    /// </summary>
    public enum CornerBracePlacementType
    {
        [Description("Fixed slope")]
        FixedSlope,

        [Description("Both ends by offsets")]
        BothEndsByOffsets
    }
}

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// A ridge that stands between the plates of the two segments meeting at its node.
/// </summary>
public class RidgeGapInfo
{
    public int CountOfRidgeBeams { get; set; }

    public ProfileSegment SegmentOnLeft { get; set; }

    public ProfileSegment SegmentOnRight { get; set; }

    public Ridge Ridge { get; set; }

    public RidgeBlock RidgeBlock { get; set; }
}

using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// The two plate segments that meet at a corner ridge: the higher one, the lower one, and the
/// frame direction from the higher one toward the lower one.
/// </summary>
public class CornerRidgeHelper
{
    public CornerRidgeHelper(ProfileSegment higherSegment, ProfileSegment lowerSegment, XYZ towardLowerSegment)
    {
        HigherSegment = higherSegment;
        LowerSegment = lowerSegment;
        TowardLowerSegment = towardLowerSegment;
    }

    public ProfileSegment HigherSegment { get; }

    public ProfileSegment LowerSegment { get; }

    public XYZ TowardLowerSegment { get; }
}

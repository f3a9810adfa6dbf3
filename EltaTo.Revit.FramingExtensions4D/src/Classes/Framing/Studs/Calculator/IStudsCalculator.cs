using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

/// <summary>
/// Lays out the studs of a frame as a left and a right group by one placement rule.
/// </summary>
public interface IStudsCalculator
{
    void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup);
}

using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// The plates of the two segments that meet at a ridge stop at the faces of the ridge's members:
/// the plate on the left ends, and the one on the right starts, half the ridge's width from its
/// line.
/// </summary>
public class PlatesGapWhenRidgesBetweenCustomManager
{
    private readonly WallFramingManager _frameManager;

    public PlatesGapWhenRidgesBetweenCustomManager(WallFramingManager frameManager)
    {
        _frameManager = frameManager;
    }

    /// <summary>
    /// The ridge's width is that of its count of members, each as wide as the first member of its
    /// block. A ridge without a line, block or width leaves the plates as they are.
    /// </summary>
    public void CreateUpdateRidgeGap(RidgeGapInfo info)
    {
        try
        {
            Curve ridgeCurve = info?.Ridge?.ProfileCurve?.GetCurve();
            var definition = info?.RidgeBlock?.Block?.Definition;
            if (ridgeCurve == null || definition == null || info.CountOfRidgeBeams <= 0)
            {
                return;
            }

            double width = info.CountOfRidgeBeams *
                           definition.GetFirstItemSideWidth(_frameManager.FrameHost.Document, _frameManager.Frame.GetCurrentLayerWidth());
            if (width <= 0)
            {
                return;
            }

            XYZ leftToRight = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;
            XYZ origin = ridgeCurve.GetEndPoint(0);
            if (info.SegmentOnLeft != null)
            {
                info.SegmentOnLeft.RightLengthen = new EndLengthen(leftToRight, origin - leftToRight * (width / 2),
                    EndLengthenType.ExternallyLengthenedByOtherElements);
            }

            if (info.SegmentOnRight != null)
            {
                info.SegmentOnRight.LeftLengthen = new EndLengthen(leftToRight.Negate(), origin + leftToRight * (width / 2),
                    EndLengthenType.ExternallyLengthenedByOtherElements);
            }
        }
        catch
        {
        }
    }
}

using System.Collections.Generic;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// The ridge of a corner node that stands over an opening: a cripple of the stepped ridge block
/// between the plate and the header under it (a top node) or the sill over it (a bottom node),
/// found where the ridge's line meets it. Without the two segments of the step the ridge has no
/// members, and the corner is left to be reconnected plate to plate.
/// </summary>
public class CornerCrippleRidgeUpdaterCustom
{
    private readonly WallFramingManager _frameManager;
    private readonly List<OrientedXYZBox> _openingBoxes;
    private readonly PointAndElement _intersection;
    private readonly DeleteRidgeReconnectPlates _deletedRidgeManager;

    public CornerCrippleRidgeUpdaterCustom(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, PointAndElement intersection,
        DeleteRidgeReconnectPlates deletedRidgeManager)
    {
        _frameManager = frameManager;
        _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
        _intersection = intersection;
        _deletedRidgeManager = deletedRidgeManager;
    }

    public void CreateUpdate(Ridge ridge, ProfileNode profileNode, RidgeBlock ridgeBlock, CornerRidgeHelper corner)
    {
        try
        {
            var doc = _frameManager.FrameHost.Document;
            if (corner == null || ridgeBlock?.Block == null)
            {
                ridge?.RemoveAllBeams(doc);
                if (corner != null && ridge?.ProfileCurve?.GetCurve() is Autodesk.Revit.DB.Curve curve)
                {
                    _deletedRidgeManager?.CornerCrippleRidgeMissesOpeningBottom(curve, corner, ridgeBlock?.Block,
                        _frameManager.Frame.GetCurrentLayerWidth());
                }

                return;
            }

            var updater = new StudsUpdaterCustom(_frameManager, FrameBoxes.GetBoxes(_frameManager), ridgeBlock.Block);
            StudCustomUpdater cripple = profileNode is BottomProfileNode
                ? new BottomCrippleRidgeUpdaterCustom(updater, _frameManager, _intersection, ridgeBlock)
                : new TopCrippleRidgeUpdaterCustom(updater, _frameManager, _intersection, ridgeBlock);
            cripple.UpdateVertical(ridge);
        }
        catch
        {
        }
    }
}

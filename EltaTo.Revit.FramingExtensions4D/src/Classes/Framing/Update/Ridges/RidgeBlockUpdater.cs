using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// The ridge of a corner node, where the profile steps from a higher plate segment to a lower
/// one: the members of the stepped ridge block laid on the ridge. Without the two segments of the
/// step the ridge has no members; where the ridge crosses an opening the corner is left to be
/// reconnected plate to plate.
/// </summary>
public class RidgeBlockUpdater
{
    private readonly WallFramingManager _frameManager;
    private readonly List<OrientedXYZBox> _openingBoxes;
    private readonly DeleteRidgeReconnectPlates _deletedRidgeManager;

    public RidgeBlockUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, DeleteRidgeReconnectPlates deletedRidgeManager)
    {
        _frameManager = frameManager;
        _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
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
                return;
            }

            if (ridge.ProfileCurve?.GetCurve() is Autodesk.Revit.DB.Line line && line.IsLineIntersectingBoxes(_openingBoxes))
            {
                ridge.RemoveAllBeams(doc);
                _deletedRidgeManager?.CornerCrippleRidgeMissesOpeningBottom(line, corner, ridgeBlock.Block,
                    _frameManager.Frame.GetCurrentLayerWidth());
                return;
            }

            new StudCustomUpdater(new StudsUpdaterCustom(_frameManager, FrameBoxes.GetBoxes(_frameManager), ridgeBlock.Block),
                _frameManager, ridgeBlock.Block).UpdateVertical(ridge);
        }
        catch
        {
        }
    }
}

using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

/// <summary>
/// Creates, moves or removes the middle stud of a frame: the stud under the top profile's center
/// point, made of the members of the ridge settings' middle stud block.
/// </summary>
public class MiddleStudUpdater
{
    private readonly WallFramingManager _frameManager;
    private readonly FrameBoxes _frameBoxes;

    public MiddleStudUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes)
    {
        _frameManager = frameManager;
        _frameBoxes = frameBoxes ?? new FrameBoxes();
    }

    /// <summary>
    /// Without a block with members, or where the stud would stand in an opening, the frame keeps
    /// no middle stud. An existing middle stud is moved to the new place and keeps its members'
    /// slots.
    /// </summary>
    public void CreateUpdate()
    {
        TotalFrame frame = _frameManager.Frame;
        Document doc = _frameManager.FrameHost.Document;
        CustomConnectionBase block = frame.GetDefaultFrameInfo().RidgeSettings?.MiddleStudRidge?.Block;
        VerticalFrameSegment existing = frame.MiddleStudManager?.Segment;
        VerticalFrameSegment segment = block != null && block.HasDefinedBeams() && _frameManager.ProfileTopCenterPoint != null
            ? _frameManager.GetAdditionalVerticalFrameSegment(frame, _frameManager.ProfileTopCenterPoint)
            : null;
        if (segment != null && segment.ProfileCurve.GetLine().IsLineIntersectingBoxes(_frameBoxes.OpeningBoxes, true))
            segment = null;

        if (segment == null)
        {
            existing?.RemoveAllBeams(doc);
            frame.MiddleStudManager = new MiddleStudManager();
            return;
        }

        if (existing != null)
        {
            existing.ProfileCurve.SetCurve(segment.ProfileCurve.GetLine());
            existing.TopUID = segment.TopUID;
            existing.BottomUID = segment.BottomUID;
            segment = existing;
        }

        frame.MiddleStudManager = new MiddleStudManager { Segment = segment };
        new StudCustomUpdater(new StudsUpdaterCustom(_frameManager, _frameBoxes, block), _frameManager, block).UpdateVertical(segment);
    }
}

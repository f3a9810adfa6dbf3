/*
 * Gives a custom-block stud updater the lines and beams it needs for each vertical segment of a
 * frame. GetSegmentCenterLine turns a segment's profile line into insert data. GetInsertLine then
 * stretches or cuts that line so its ends sit on the lines of the plates the segment joins.
 * CreateBeam places a block item's symbol as a beam on the result, and UpdateParameters passes the
 * beam to the shared stud parameter routine. FrameManager, FrameBoxes and Block are fixed at
 * construction.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays the members of a custom connection block on the studs of a frame: a stud's line runs
    /// between the inner faces of the plates it joins, and each block item is placed as a beam
    /// on it.
    /// </summary>
    public class StudsUpdaterCustom
    {
        private readonly Document _doc;

        public StudsUpdaterCustom(WallFramingManager frameManager, FrameBoxes frameBoxes, CustomConnectionBase block)
        {
            FrameManager = frameManager;
            FrameBoxes = frameBoxes;
            Block = block;
            _doc = frameManager.FrameHost.Document;
        }

        public WallFramingManager FrameManager { get; }

        public FrameBoxes FrameBoxes { get; }

        public CustomConnectionBase Block { get; }

        /// <summary>
        /// The segment's own line, from the bottom profile to the top profile.
        /// </summary>
        public IInsertLineData GetSegmentCenterLine(VerticalFrameSegment segment)
        {
            // A segment with no profile or no line gives null rather than insert data.
            var line = segment?.ProfileCurve?.GetLine();
            return line == null ? null : new CrippleInsertLineData { InsertLine = line, TopUID = segment.TopUID, BottomUID = segment.BottomUID };
        }

        /// <summary>
        /// The line cut to the plates the segment joins: from the inner face of its bottom plate
        /// to the inner face of its top plate. Without a plate the end stays where it is.
        /// </summary>
        public IInsertLineData GetInsertLine(VerticalFrameSegment segment, IInsertLineData line,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            var frame = FrameManager.Frame;
            // The out segments are looked up before the null check, so callers get them even when
            // no line is returned.
            joinsToTopSegment = frame.FindTopProfileSegment(segment.TopUID);
            joinsToBottomSegment = frame.FindBottomProfileSegment(segment.BottomUID);
            if (line?.InsertLine == null)
            {
                return null;
            }

            var start = line.InsertLine.GetEndPoint(0);
            var end = line.InsertLine.GetEndPoint(1);
            var plane = FrameManager.DatumPlane;
            // Without a bottom plate, or when the extended line misses the plate line, the start
            // stays where it is. The same holds for the end at the top.
            if (joinsToBottomSegment != null)
            {
                var bottom = TotalFrame.GetBottomSegmentLineForNoggingsNoBeams(FrameManager, _doc, joinsToBottomSegment, frame, plane, false);
                // The intersection is taken on the unbounded line, so a stud line that stops short
                // of a plate or runs past it is moved onto the plate. Example: a line from height
                // 0 to 3, with plate lines at 0.15 and 2.85, becomes 0.15 to 2.85.
                start = IntersectUnbound(line.InsertLine, bottom) ?? start;
            }

            if (joinsToTopSegment != null)
            {
                var top = TotalFrame.GetTopSegmentLineForNoggingsNoBeams(FrameManager, _doc, joinsToTopSegment, frame, plane, false);
                end = IntersectUnbound(line.InsertLine, top) ?? end;
            }

            // A line shrunk to a point gives null, since Revit cannot build a bound line of zero
            // length.
            if (start.IsAlmostEqualTo(end))
            {
                return null;
            }

            // The plate uids found here replace those of the incoming line. The
            // move-on-intersection flag is carried over.
            return new CrippleInsertLineData
            {
                InsertLine = LineUtils.NewLineBound(start, end),
                TopUID = joinsToTopSegment?.UID,
                BottomUID = joinsToBottomSegment?.UID,
                ElementIsMovedWhenIntersectsWithOtherElement = line.ElementIsMovedWhenIntersectsWithOtherElement
            };
        }

        public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            var frame = FrameManager.Frame;
            // The beam goes on the frame host's level and is tagged with the host's unique id. The
            // frame's DissallowJoins setting decides its joins.
            return BeamCreator.CreateBeam(frame.GetCreateBeamData(), FrameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol,
                FrameManager.FrameHostLevel, insertLine.InsertLine, frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, string.Empty);
        }

        public void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            StudCreatorUpdaterBase.UpdateParameters(FrameManager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
        }

        private static XYZ IntersectUnbound(Curve line, Curve curve)
        {
            if (curve == null)
            {
                return null;
            }

            // The unbounded line runs from the start point in the start-to-end direction.
            // Intersect reports Overlap when the curves meet, and the first hit point is used.
            var unbound = Line.CreateUnbound(line.GetEndPoint(0), (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize());
            if (unbound.Intersect(curve, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null || results.Size == 0)
            {
                return null;
            }

            return results.get_Item(0).XYZPoint;
        }
    }
}

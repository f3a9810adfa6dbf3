using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock
{
    /// <summary>
    /// What the updaters of vertical blocks share: the frame being updated and its outline, and
    /// the point a block is measured from.
    /// </summary>
    public abstract class VerticalBlockBase
    {
        protected readonly WallFramingManager _frameManager;

        protected readonly FramePolygon _framePolygon;

        protected VerticalBlockBase(WallFramingManager frameManager, FramePolygon framePolygon)
        {
            _frameManager = frameManager;
            _framePolygon = framePolygon;
        }

        /// <summary>
        /// The line a member of a block stands on at the point: up the frame through the point,
        /// from the bottom plate to the top plate of the frame's stud nearest to it (that stud's
        /// segment is given back). Null when the frame has no studs.
        /// </summary>
        protected Line GetInsertLine(XYZ point, out VerticalFrameSegment insertSegment, FamilySymbol symbol)
        {
            var frame = _frameManager.Frame;
            var leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            insertSegment = frame.GetStudSegments()
                .Where(x => x?.ProfileCurve?.GetLine() != null)
                .OrderBy(x => System.Math.Abs((x.ProfileCurve.GetLine().GetEndPoint(0) - point).DotProduct(leftToRight)))
                .FirstOrDefault();
            if (insertSegment == null)
            {
                return null;
            }

            var studLine = insertSegment.ProfileCurve.GetLine();
            var shift = leftToRight * (point - studLine.GetEndPoint(0)).DotProduct(leftToRight);
            var line = new CrippleInsertLineData { InsertLine = studLine.CreateTransformed(Transform.CreateTranslation(shift)) as Line };
            var cut = new StudsUpdaterCustom(_frameManager, null, null).GetInsertLine(insertSegment, line, out _, out _);
            return cut?.InsertLine as Line;
        }

        /// <summary>
        /// Gives a member of a block the parameters of a stud on the segment it stands on (the
        /// plates it joins, its kind and item).
        /// </summary>
        protected void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment insertSegment,
            FramingBeam framingBeam, LockToElementSettings settings)
        {
            var frame = _frameManager.Frame;
            StudCreatorUpdaterBase.UpdateParameters(_frameManager, beam, item, insertSegment,
                frame.FindTopProfileSegment(insertSegment?.TopUID), frame.FindBottomProfileSegment(insertSegment?.BottomUID), framingBeam);
        }

        protected XYZ GetZeroPoint(IVerticalBlock block, LockToElementSettings settings)
        {
            return GetZeroPoint(block, _frameManager, settings);
        }

        /// <summary>
        /// The point the members of a block are put from: its distance from the lock along the
        /// frame. Locked to the start or the end, the lock is that end of the frame and the distance
        /// runs inwards; locked to a picked member, the lock is the start of that member's line and
        /// the distance runs to the chosen side (to the left against the frame's left to right
        /// direction). Null when the end or the member can't be found.
        /// </summary>
        public static XYZ GetZeroPoint(IVerticalBlock block, WallFramingManager frameManager, LockToElementSettings settings)
        {
            var frame = frameManager.Frame;
            XYZ lockPoint;
            XYZ direction;
            if (settings.LockDirectionForm.IsFromStartOrEnd())
            {
                var startToEnd = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                var ends = (frame.SideSegments ?? new System.Collections.Generic.List<EndFrameSegment>())
                    .Select(x => x.ProfileCurve?.GetStartPoint())
                    .Where(x => x != null)
                    .OrderBy(x => x.DotProduct(startToEnd))
                    .ToList();
                if (!ends.Any())
                {
                    return null;
                }

                lockPoint = settings.LockDirectionForm == MeasureDirection.FromEnd ? ends.Last() : ends.First();
                direction = settings.LockDirectionForm.PickDirection(startToEnd);
            }
            else
            {
                var line = block.GetStartSegmentLine(frameManager.FrameHost.Document, frame);
                if (line == null)
                {
                    return null;
                }

                lockPoint = line.GetEndPoint(0);
                direction = frame.CommonWallFrameInfo.FrameV.LeftToRight;
                if (settings.DirectionFromSelected == InsertDirection.Left)
                {
                    direction = direction.Negate();
                }
            }

            return lockPoint + direction.Normalize() * settings.DistanceFromLock;
        }
    }
}

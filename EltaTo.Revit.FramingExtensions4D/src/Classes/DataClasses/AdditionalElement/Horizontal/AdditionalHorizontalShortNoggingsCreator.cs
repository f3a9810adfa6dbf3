using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Puts additional horizontal noggings in short pieces, one to each bay between the studs
    /// the nogging's line crosses.
    /// </summary>
    public class AdditionalHorizontalShortNoggingsCreator
    {
        private const double Tolerance = 1e-6;

        private readonly FramingHost _frameHost;
        private readonly WallFramingManager _frameManager;

        public AdditionalHorizontalShortNoggingsCreator(FramingHost frameHost, WallFramingManager frameManager, FramingUpdater updater)
        {
            _frameHost = frameHost;
            _frameManager = frameManager;
        }

        /// <summary>
        /// Puts the number-th nogging of the group at its distance above the measure point, from
        /// the member it starts at to the member it ends at, as pieces between the studs it
        /// crosses (each piece a nested element running from one stud to the next), and keeps it on
        /// the frame.
        /// </summary>
        public void Create(AdditionalElementCreateData groupSegment, AdditionalElementCreateData data, int number)
        {
            var frame = _frameManager.Frame;
            var doc = _frameHost.Document;
            var fv = frame.CommonWallFrameInfo.FrameV;
            var basePoint = AdditionalHorizontalLongNoggingsCreator.GetMeasureBasePoint(out _, data, fv.BottomToTop, frame);
            if (basePoint == null)
            {
                return;
            }

            groupSegment.NumberInGroup = number;
            var origin = basePoint + fv.BottomToTop * groupSegment.DistanceFromMeasureSegment;
            var guide = Line.CreateBound(origin, origin + fv.LeftToRight);
            groupSegment.StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            groupSegment.EndSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            var start = AdditionalHorizontalGroupUpdater.Meet(guide, groupSegment.StartSegment?.SegmentLine);
            var end = AdditionalHorizontalGroupUpdater.Meet(guide, groupSegment.EndSegment?.SegmentLine);
            if (start == null || end == null || start.IsAlmostEqualTo(end))
            {
                return;
            }

            var line = Line.CreateBound(start, end);
            groupSegment.InitAndSetCurve(line);
            var members = new List<LineBeamAndSegmentUID> { groupSegment.StartSegment };
            members.AddRange(GetCrossedStuds(line, doc));
            members.Add(groupSegment.EndSegment);

            var openingBoxes = FrameBoxes.GetOpeningBoxesNoHeightWidth(_frameManager);
            groupSegment.NestedElements = new List<AdditionalElementCreateData>();
            for (int i = 0; i < members.Count - 1; i++)
            {
                var bay = new AdditionalElementCreateData(groupSegment)
                {
                    StartSegment = members[i],
                    EndSegment = members[i + 1],
                    NestedElements = null
                };
                bay.InitAndSetCurve(line);
                AdditionalHorizontalGroupUpdater.Place(bay, _frameManager, doc, openingBoxes);
                groupSegment.NestedElements.Add(bay);
            }

            if (!frame.AdditionalElementsManager.Horizontal.Contains(groupSegment))
            {
                frame.AdditionalElementsManager.Horizontal.Add(groupSegment);
            }
        }

        /// <summary>
        /// The frame's studs the line passes between its ends (studs that reach its height), in
        /// order along it.
        /// </summary>
        private IEnumerable<LineBeamAndSegmentUID> GetCrossedStuds(Line line, Document doc)
        {
            var length = line.Length;
            return _frameManager.Frame.GetStudSegments()
                .Select(segment => new { segment, studLine = segment?.ProfileCurve?.GetLine() })
                .Where(x => x.studLine != null)
                .Select(x => new { x.segment, x.studLine, point = AdditionalHorizontalGroupUpdater.Meet(line, x.studLine) })
                .Where(x => x.point != null && x.studLine.Distance(x.point) < 1e-3)
                .Select(x => new { x.segment, x.studLine, along = (x.point - line.GetEndPoint(0)).DotProduct(line.Direction) })
                .Where(x => x.along > Tolerance && x.along < length - Tolerance)
                .OrderBy(x => x.along)
                .Select(x => new LineBeamAndSegmentUID(x.studLine, x.segment, x.segment.GetAllBeams(doc).FirstOrDefault(), StudType.VerticalStud));
        }
    }
}

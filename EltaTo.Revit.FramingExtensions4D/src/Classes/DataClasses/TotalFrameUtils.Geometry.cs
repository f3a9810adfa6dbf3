using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Points of a frame being framed and the lines of its members.
    /// </summary>
    public static partial class TotalFrameUtils
    {
        /// <summary>
        /// Origin of the frame end on the given side: the start of its end segment, or null when
        /// the frame has no end segment there.
        /// </summary>
        public static XYZ GetLeftRightOrigin(WallFramingManager frameManager, FrameSide side)
        {
            return frameManager?.Frame?.SideSegments?.Find(x => x.Side == side)?.ProfileCurve?.GetStartPoint();
        }

        /// <summary>
        /// The centre of the frame that studs are laid out from: the top profile centre point.
        /// </summary>
        public static XYZ GetFrameCenter(WallFramingManager frameManager)
        {
            return frameManager.ProfileTopCenterPoint;
        }

        /// <summary>
        /// The lowest point of the frame end on the given side, measured along the frame's
        /// bottom-to-top direction.
        /// </summary>
        public static XYZ GetFrameSideCoordinateAtZeroPossition(WallFramingManager frameManager, FrameSide side)
        {
            var curve = frameManager?.Frame?.SideSegments?.Find(x => x.Side == side)?.ProfileCurve?.GetCurve();
            if (curve == null)
            {
                return null;
            }

            var bottomToTop = frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            return start.DotProduct(bottomToTop) <= end.DotProduct(bottomToTop) ? start : end;
        }

        /// <summary>
        /// The beams of the segment that lie highest; a plate split along its length gives all
        /// its pieces.
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostTopBeam(Document doc, ProfileSegment segment)
        {
            var beams = segment?.GetAllBeams(doc)?.Where(x => x?.Location is LocationCurve).ToList();
            if (beams == null || beams.Count == 0)
            {
                return new List<FamilyInstance>();
            }

            double Height(FamilyInstance beam)
            {
                var curve = ((LocationCurve)beam.Location).Curve;
                return (curve.GetEndPoint(0).Z + curve.GetEndPoint(1).Z) / 2;
            }

            var top = beams.Max(Height);
            return beams.Where(x => Height(x).IsDoublesEqual(top)).ToList();
        }

        /// <summary>
        /// Adds every beam of the segment as a vertical of its own, tagged with the kind of
        /// opening member and the openings it belongs to. Beams that do not stand across the
        /// frame (diagonal ones) are left out unless allowed.
        /// </summary>
        public static void AddSeparateSegments(VerticalFrameSegment segment, List<CurveAndVerticalSegment> target, Document doc,
            XYZ frameStartToEndDir, string tag, string openingUid, string joinedOpeningUid, bool allowDiagonal)
        {
            if (segment == null || target == null)
            {
                return;
            }

            foreach (var beam in segment.GetAllBeams(doc) ?? new List<FamilyInstance>())
            {
                if (!(beam?.Location is LocationCurve locationCurve) || !(locationCurve.Curve is Line line))
                {
                    continue;
                }

                if (!allowDiagonal && !line.Direction.DotProduct(frameStartToEndDir).IsDoublesEqual(0))
                {
                    continue;
                }

                var single = new VerticalFrameSegment(line, 0, FrameSide.Left)
                {
                    TMP_TAG2 = tag,
                    ProfileCurve = { FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(beam, "")) }
                };
                var item = new CurveAndVerticalSegment(single, beam, openingUid, joinedOpeningUid);
                item.SetSetting("Opening", true);
                target.Add(item);
            }
        }

        public static List<LineBeamAndSegmentUID> GetVerticalLinesAndBeams(TotalFrame frame, Document doc, FetchVerticalLinesAndBeamsSettings frameSettings,
            FetchVerticalLinesAndBeamsSettings optionalSettings, bool includeAdditionalElements)
        {
            return frame.GetVerticalLinesAndBeams(doc, frameSettings, optionalSettings, includeAdditionalElements);
        }
    }
}

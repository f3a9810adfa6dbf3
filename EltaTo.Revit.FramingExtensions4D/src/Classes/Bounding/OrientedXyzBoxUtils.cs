using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The boxes on a frame's plane that framing members are tested against: those of the
    /// frame's openings and of the elements added to it, and the tests of a line against them.
    /// </summary>
    public static class OrientedXyzBoxUtils
    {
        /// <summary>
        /// Far enough to take a box over the whole height of any frame.
        /// </summary>
        private const double FullHeightExtension = 99999;

        private static readonly List<StudType> AdditionalElements = new List<StudType>
        {
            StudType.VerHoleElement, StudType.AdditionalVerticalBlock
        };

        /// <summary>
        /// A box for each opening of the frame that the filter takes (all without one), between
        /// its left and right edges: widened by the outermost trimmer or king on each side with
        /// the real width, reaching over the header and under the sill with the real height, and
        /// over the whole frame height without it. Boxes of the added vertical and hole elements
        /// follow when asked for.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxes(TotalFrame frame, Document doc, bool calculateRealHeight = false,
            bool calculateRealBoxWidth = true, bool calculateFrameOpeningBoxes = true, bool calculateAdditionalElementsBoxes = false,
            Func<FrameOpening, bool> filter = null)
        {
            var boxes = new List<OrientedXYZBox>();
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null)
                return boxes;

            if (calculateFrameOpeningBoxes)
            {
                foreach (var fOpening in frame.FrameOpenings.Where(x => x?.OpeningInfo != null && (filter == null || filter(x))))
                {
                    try
                    {
                        boxes.Add(GetOpeningBox(fOpening, fv, calculateRealHeight, calculateRealBoxWidth));
                    }
                    catch
                    {
                        // An opening whose edges cannot be taken gives no box.
                    }
                }
            }

            if (calculateAdditionalElementsBoxes)
            {
                foreach (var elementBox in LimiitingFrameBoxesUtils.GetBoxes(frame, doc, AdditionalElements))
                {
                    var merged = elementBox.CalculateMergedBox(true);
                    if (merged != null)
                        boxes.Add(new OrientedXYZBox(merged.P1, merged.P2, merged.P3, merged.P4, fv.Normal, fv.LeftToRight, false) { Tag = elementBox.Tag });
                }
            }

            return boxes;
        }

        /// <summary>
        /// A box around the beams of the ridge of each node that has one, across the frame along
        /// the start-to-end direction and up along the host's bottom-to-top direction.
        /// </summary>
        public static List<OrientedXYZBox> GetRidgeBoxes(Document doc, IEnumerable<ProfileNode> profileNodes, XYZ startToEnd, XYZ normal,
            FramingHost frameHost)
        {
            var boxes = new List<OrientedXYZBox>();
            foreach (var node in profileNodes ?? Enumerable.Empty<ProfileNode>())
            {
                var beams = node?.Deleted == false ? node.Ridge?.GetAllBeams(doc) : null;
                if (beams == null || beams.Count == 0)
                    continue;

                var merged = new OrientedBoundingBoxFromElements(normal, startToEnd, frameHost.Fv.BottomToTop, beams).CalculateMergedBox(true);
                if (merged != null)
                    boxes.Add(new OrientedXYZBox(merged.P1, merged.P2, merged.P3, merged.P4, normal, startToEnd, false) { Tag = node.Ridge.UID });
            }

            return boxes;
        }

        /// <summary>
        /// A box around the members of each end of the frame, reaching over the whole height of
        /// the host's profile.
        /// </summary>
        public static List<OrientedXYZBox> GetWallEndBoxes(Document doc, Wall wall, List<EndFrameSegment> sideSegments, TotalFrame frame,
            HostObjectProfileInLayer frameHostProfile)
        {
            var boxes = new List<OrientedXYZBox>();
            var fv = frame.CommonWallFrameInfo.FrameV;
            var profilePoints = frameHostProfile?.Profile?.Cast<Curve>().SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            foreach (var sideSegment in sideSegments ?? new List<EndFrameSegment>())
            {
                var beams = sideSegment?.GetAllBeams(doc);
                if (beams == null || beams.Count == 0)
                    continue;

                var merged = new OrientedBoundingBoxFromElements(fv.Normal, fv.LeftToRight, fv.BottomToTop, beams).CalculateMergedBox(true);
                if (merged == null)
                    continue;

                XYZ ToHeight(XYZ point, bool top)
                {
                    if (profilePoints == null || profilePoints.Count == 0)
                        return point;
                    var heights = profilePoints.Select(x => x.DotProduct(fv.BottomToTop)).ToList();
                    var height = top ? heights.Max() : heights.Min();
                    return point + fv.BottomToTop * (height - point.DotProduct(fv.BottomToTop));
                }

                boxes.Add(new OrientedXYZBox(ToHeight(merged.P1, false), ToHeight(merged.P2, true), ToHeight(merged.P3, false), ToHeight(merged.P4, true),
                    fv.Normal, fv.LeftToRight, false) { Tag = sideSegment.UID });
            }

            return boxes;
        }

        /// <summary>
        /// How wide the members of a frame end are across the frame.
        /// </summary>
        public static double GetWallEndWidth(EndFrameSegment sideSegment, FrameVectors fv, Document doc)
        {
            var beams = sideSegment?.GetAllBeams(doc);
            if (beams == null || beams.Count == 0)
                return 0;

            var merged = new OrientedBoundingBoxFromElements(fv.Normal, fv.LeftToRight, fv.BottomToTop, beams).CalculateMergedBox(true);
            return merged == null ? 0 : Math.Abs((merged.P3 - merged.P1).DotProduct(fv.LeftToRight));
        }

        private static OrientedXYZBox GetOpeningBox(FrameOpening fOpening, FrameVectors fv, bool calculateRealHeight, bool calculateRealBoxWidth)
        {
            Line left = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, fOpening, true, true);
            Line right = fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(fv, fOpening, true, true);
            var leftOffset = calculateRealBoxWidth ? fOpening.GetMostOutsideTrimmerElementsWidth(FrameSide.Left) : 0;
            var rightOffset = calculateRealBoxWidth ? fOpening.GetMostOutsideTrimmerElementsWidth(FrameSide.Right) : 0;
            var up = calculateRealHeight ? fOpening.GetTopOffset() : FullHeightExtension;
            var down = calculateRealHeight ? fOpening.GetBottomOffset() : FullHeightExtension;
            var toLeft = fv.LeftToRight.Negate() * leftOffset;
            var toRight = fv.LeftToRight * rightOffset;
            return new OrientedXYZBox(
                Lowest(left, fv.BottomToTop) - fv.BottomToTop * down + toLeft,
                Highest(left, fv.BottomToTop) + fv.BottomToTop * up + toLeft,
                Lowest(right, fv.BottomToTop) - fv.BottomToTop * down + toRight,
                Highest(right, fv.BottomToTop) + fv.BottomToTop * up + toRight,
                fv.Normal, fv.LeftToRight, false)
            {
                OpeningUID = fOpening.OpeningInfo.OpeningUID
            };
        }

        private static XYZ Lowest(Curve curve, XYZ up)
        {
            return curve.GetEndPoint(0).DotProduct(up) <= curve.GetEndPoint(1).DotProduct(up) ? curve.GetEndPoint(0) : curve.GetEndPoint(1);
        }

        private static XYZ Highest(Curve curve, XYZ up)
        {
            return curve.GetEndPoint(0).DotProduct(up) > curve.GetEndPoint(1).DotProduct(up) ? curve.GetEndPoint(0) : curve.GetEndPoint(1);
        }

        /// <summary>
        /// Whether the line crosses any of the boxes; touching an edge counts only when asked.
        /// </summary>
        public static bool IsLineIntersectingBoxes(this Line line, List<OrientedXYZBox> boxes, bool includeEdges = false)
        {
            return boxes != null && boxes.Any(box => box.IsIntersecting(line, includeEdges));
        }

        /// <summary>
        /// Whether the line crosses any of the boxes, edges included; the opening of the first box
        /// crossed is given out.
        /// </summary>
        public static bool IsLineIntersectingBoxes(this Line line, List<OrientedXYZBox> boxes, out string intersectingOpeningUid)
        {
            var box = boxes?.FirstOrDefault(x => x.IsIntersecting(line, true));
            intersectingOpeningUid = box?.OpeningUID;
            return box != null;
        }
    }
}

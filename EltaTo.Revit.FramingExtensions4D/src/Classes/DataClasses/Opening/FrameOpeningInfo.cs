using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The opening element a frame opening is framed around: its UID, the offsets the framing
    /// keeps off its sides, and its outline in the frame's plane, from which the sides of the
    /// opening are read as lines (left and right from bottom to top, top and bottom from left to
    /// right).
    /// </summary>
    public class FrameOpeningInfo
    {
        private const double Tolerance = 1e-6;

        public string OpeningUID { get; set; }

        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();

        /// <summary>
        /// Where the opening element stands; openings are numbered along the frame by it.
        /// </summary>
        public EltaTo.Revit.Extentions.Serialization.XYZ LocationPoint { get; set; }

        /// <summary>
        /// An opening through a sloped host, framed as a shaft (a skylight).
        /// </summary>
        public bool IsShaftLikeOpening { get; set; }

        /// <summary>
        /// The side of the frame the opening cuts out of, when it reaches the frame's end.
        /// </summary>
        public FrameSide CutOutSide { get; set; } = FrameSide.Undefined;

        /// <summary>
        /// The outline of the opening in the frame's plane; worked out again each time the
        /// opening is framed.
        /// </summary>
        [XmlIgnore]
        public ProfileCurveModel ProfileOfOpening { get; set; }

        /// <summary>
        /// The vectors of the frame the outline was read in.
        /// </summary>
        [XmlIgnore]
        public FrameVectorBase FrameVectors { get; set; }

        [XmlIgnore]
        public double Width => GetExtent(FrameVectors, true);

        [XmlIgnore]
        public double Height => GetExtent(FrameVectors, false);

        public Element GetOpening(Document doc)
        {
            return string.IsNullOrEmpty(OpeningUID) ? null : doc?.GetElement(OpeningUID);
        }

        /// <summary>
        /// True when the opening cuts out of the frame's end on the side, or on any side when
        /// asked.
        /// </summary>
        public bool IsSideCutOutOpening(FrameSide side, bool anySide)
        {
            return anySide ? CutOutSide != FrameSide.Undefined : CutOutSide == side && side != FrameSide.Undefined;
        }

        public bool IsOpeningTopSideValid()
        {
            return GetTopLine(FrameVectors) != null;
        }

        public bool IsOpeningBottomSideValid()
        {
            return GetBottomLine(FrameVectors) != null;
        }

        /// <summary>
        /// True when the top or the bottom of the opening does not run along the frame.
        /// </summary>
        public bool IsOpeningTopOrBottomSloped(FrameVectorBase fv)
        {
            return GetCurves(false).Concat(GetCurves(true))
                .Any(x => x is Line line && !line.Direction.CrossProduct(fv.LeftToRight).IsZeroLength());
        }

        public Line GetLeftLine(FrameVectorBase fv)
        {
            return GetSideLine(fv, true);
        }

        public Line GetRightLine(FrameVectorBase fv)
        {
            return GetSideLine(fv, false);
        }

        public Line GetTopLine(FrameVectorBase fv)
        {
            return GetTopBottomLine(fv, true);
        }

        public Line GetBottomLine(FrameVectorBase fv)
        {
            return GetTopBottomLine(fv, false);
        }

        /// <summary>
        /// The left side moved out by the opening's left offset, lengthened down and up by the
        /// bottom and top offsets when asked. A joined opening takes the offsets of its most left
        /// opening.
        /// </summary>
        public Line GetLeftCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening = null, bool withBottomOffset = false, bool withTopOffset = false)
        {
            OpeningOffsets offsets = GetOffsets(fOpening, true);
            return OffsetSideLine(GetLeftLine(fv), fv.LeftToRight.Negate() * offsets.LeftOffset, fv, offsets, withBottomOffset, withTopOffset);
        }

        public Line GetRightCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening = null, bool withBottomOffset = false, bool withTopOffset = false)
        {
            OpeningOffsets offsets = GetOffsets(fOpening, false);
            return OffsetSideLine(GetRightLine(fv), fv.LeftToRight * offsets.RightOffset, fv, offsets, withBottomOffset, withTopOffset);
        }

        /// <summary>
        /// The top moved up by the top offset, lengthened to the left and right by the offsets of
        /// both sides when asked.
        /// </summary>
        public Line GetTopCurveWithBothOpeningOffsets(FrameVectorBase fv, FrameOpening fOpening, bool ofThisOpening = false, bool withLeftOffset = true, bool withRightOffset = true)
        {
            Line top = GetTopLine(fv);
            if (top == null)
            {
                return null;
            }

            OpeningOffsets offsets = ofThisOpening ? OffsetInfo ?? new OpeningOffsets() : GetOffsets(fOpening, true);
            double right = withRightOffset ? (ofThisOpening ? offsets : GetOffsets(fOpening, false)).RightOffset : 0;
            return MoveAndLengthen(top, fv.BottomToTop * offsets.TopOffset, withLeftOffset ? offsets.LeftOffset : 0, right);
        }

        public Line GetBottomCurveWithOpeningOffset(FrameVectorBase fv, FrameOpening fOpening, bool ofThisOpening = false)
        {
            Line bottom = GetBottomLine(fv);
            if (bottom == null)
            {
                return null;
            }

            OpeningOffsets offsets = ofThisOpening ? OffsetInfo ?? new OpeningOffsets() : GetOffsets(fOpening, true);
            return MoveAndLengthen(bottom, fv.BottomToTop.Negate() * offsets.BottomOffset, 0, 0);
        }

        /// <summary>
        /// The outline of the opening with its top curves moved up and its bottom curves moved
        /// down by the offsets given, and its sides moved out by the side offsets when asked.
        /// </summary>
        public ProfileCurveModel GetOffsetedProfileCurveModelOfOpening(FrameOpening fOpening, FrameVectorBase fv, bool withSideOffsets, double topOffset,
            double bottomOffset, bool withTopOffset, bool withBottomOffset)
        {
            if (ProfileOfOpening == null)
            {
                return null;
            }

            var model = new ProfileCurveModel(ProfileOfOpening);
            if (withTopOffset)
            {
                model.TopCurves = Move(model.TopCurves, fv.BottomToTop * topOffset);
            }

            if (withBottomOffset)
            {
                model.BottomCurves = Move(model.BottomCurves, fv.BottomToTop.Negate() * bottomOffset);
            }

            if (withSideOffsets)
            {
                model.LeftSideCurves = Move(model.LeftSideCurves, fv.LeftToRight.Negate() * GetOffsets(fOpening, true).LeftOffset);
                model.RightSideCurves = Move(model.RightSideCurves, fv.LeftToRight * GetOffsets(fOpening, false).RightOffset);
            }

            return model;
        }

        private OpeningOffsets GetOffsets(FrameOpening fOpening, bool left)
        {
            if (fOpening != null && fOpening.IsJoinedOpening())
            {
                FrameOpening side = left ? fOpening.JoinedOpening.GetMostLeftOpening() : fOpening.JoinedOpening.GetMostRightOpening();
                if (side?.OpeningInfo?.OffsetInfo != null)
                {
                    return side.OpeningInfo.OffsetInfo;
                }
            }

            return OffsetInfo ?? new OpeningOffsets();
        }

        private List<Curve> GetCurves(bool bottom)
        {
            List<Curve> curves = bottom ? ProfileOfOpening?.BottomCurves : ProfileOfOpening?.TopCurves;
            return (curves ?? new List<Curve>()).Where(x => x != null).ToList();
        }

        private List<XYZ> GetPoints()
        {
            if (ProfileOfOpening == null)
            {
                return new List<XYZ>();
            }

            return new[] { ProfileOfOpening.TopCurves, ProfileOfOpening.BottomCurves, ProfileOfOpening.LeftSideCurves, ProfileOfOpening.RightSideCurves }
                .Where(x => x != null)
                .SelectMany(x => x)
                .Where(x => x != null)
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .ToList();
        }

        private double GetExtent(FrameVectorBase fv, bool alongFrame)
        {
            List<XYZ> points = GetPoints();
            if (fv == null || points.Count == 0)
            {
                return 0;
            }

            XYZ direction = alongFrame ? fv.LeftToRight : fv.BottomToTop;
            return points.Max(x => x.DotProduct(direction)) - points.Min(x => x.DotProduct(direction));
        }

        /// <summary>
        /// The side of the outline as a line from bottom to top at the outermost points of that
        /// side; over the whole height when the side narrows to a point.
        /// </summary>
        private Line GetSideLine(FrameVectorBase fv, bool left)
        {
            List<XYZ> points = GetPoints();
            if (fv == null || points.Count == 0)
            {
                return null;
            }

            double u = left ? points.Min(x => x.DotProduct(fv.LeftToRight)) : points.Max(x => x.DotProduct(fv.LeftToRight));
            List<double> sideHeights = points.Where(x => System.Math.Abs(x.DotProduct(fv.LeftToRight) - u) < Tolerance)
                .Select(x => x.DotProduct(fv.BottomToTop)).ToList();
            double bottom = sideHeights.Min();
            double top = sideHeights.Max();
            if (top - bottom < Tolerance)
            {
                bottom = points.Min(x => x.DotProduct(fv.BottomToTop));
                top = points.Max(x => x.DotProduct(fv.BottomToTop));
            }

            double w = points.Average(x => x.DotProduct(fv.Normal));
            return top - bottom < Tolerance ? null : Line.CreateBound(ToPoint(fv, u, bottom, w), ToPoint(fv, u, top, w));
        }

        /// <summary>
        /// The top or bottom of the outline as a line from its most left to its most right point;
        /// null when that side narrows to a point.
        /// </summary>
        private Line GetTopBottomLine(FrameVectorBase fv, bool top)
        {
            if (fv == null)
            {
                return null;
            }

            List<XYZ> points = GetCurves(!top).SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            if (points.Count == 0)
            {
                return null;
            }

            XYZ start = points.OrderBy(x => x.DotProduct(fv.LeftToRight)).First();
            XYZ end = points.OrderBy(x => x.DotProduct(fv.LeftToRight)).Last();
            return start.DistanceTo(end) < Tolerance ? null : Line.CreateBound(start, end);
        }

        private static XYZ ToPoint(FrameVectorBase fv, double u, double v, double w)
        {
            return fv.LeftToRight * u + fv.BottomToTop * v + fv.Normal * w;
        }

        private static Line OffsetSideLine(Line side, XYZ move, FrameVectorBase fv, OpeningOffsets offsets, bool withBottomOffset, bool withTopOffset)
        {
            if (side == null)
            {
                return null;
            }

            XYZ start = side.GetEndPoint(0) + move - (withBottomOffset ? fv.BottomToTop * offsets.BottomOffset : XYZ.Zero);
            XYZ end = side.GetEndPoint(1) + move + (withTopOffset ? fv.BottomToTop * offsets.TopOffset : XYZ.Zero);
            return Line.CreateBound(start, end);
        }

        private static Line MoveAndLengthen(Line line, XYZ move, double atStart, double atEnd)
        {
            XYZ direction = line.Direction;
            return Line.CreateBound(line.GetEndPoint(0) + move - direction * atStart, line.GetEndPoint(1) + move + direction * atEnd);
        }

        private static List<Curve> Move(List<Curve> curves, XYZ move)
        {
            Transform transform = Transform.CreateTranslation(move);
            return (curves ?? new List<Curve>()).Select(x => x?.CreateTransformed(transform)).ToList();
        }
    }
}

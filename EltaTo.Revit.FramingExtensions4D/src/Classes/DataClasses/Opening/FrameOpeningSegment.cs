using System;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A segment along the top or bottom edge of an opening that a header or sill is laid on.
    /// </summary>
    public class FrameOpeningSegment : VerticalFrameSegment
    {
        public FrameOpeningSegment()
        {
        }

        public FrameOpeningSegment(Curve curve, int number = 0, FrameSide side = FrameSide.Left) : base(curve, number, side)
        {
        }

        /// <summary>
        /// The segment's direction turned in the frame's plane (the normal given), up or down:
        /// the way members laid on it are stacked; null without a curve.
        /// </summary>
        public XYZ GetStackVector(XYZ frameNormal, bool up)
        {
            Curve curve = ProfileCurve?.Curve == null ? null : ProfileCurve.GetCurve();
            if (curve == null || frameNormal == null)
            {
                return null;
            }

            XYZ stack = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).CrossProduct(frameNormal);
            if (stack.IsZeroLength())
            {
                return null;
            }

            stack = stack.Normalize();
            return (stack.Z < 0) == up ? stack.Negate() : stack;
        }

        /// <summary>
        /// The cosine of the angle the segment's line makes with the level plane; 1 without a
        /// curve.
        /// </summary>
        public double GetSlopeCosine()
        {
            Curve curve = ProfileCurve?.Curve == null ? null : ProfileCurve.GetCurve();
            if (curve == null)
            {
                return 1;
            }

            XYZ vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            double length = vector.GetLength();
            return length < 1e-9 ? 1 : Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y) / length;
        }

        /// <summary>
        /// How far the segment's members reach together along the vector (the way they are
        /// stacked, across the segment in the frame's plane): each member's line widened by its
        /// face offsets, its facing side toward the vector when it faces that way, or by half its
        /// height each way when it is turned a quarter, its height more along the vector than its
        /// width; 0 without members. The offsets go along the vector and not the facing, as on a
        /// sloped floor or roof a member laid in this pass still stands as laid: the slope turns it
        /// into the frame's plane only at the end of the framing.
        /// </summary>
        public double GetBeamsExtent(Document doc, XYZ vector)
        {
            if (doc == null || vector == null)
            {
                return 0;
            }

            var projections = GetAllBeams(doc)
                .Where(x => x.GetLocationCurveLine() != null)
                .SelectMany(x =>
                {
                    BeamOpenClosedFaceUtils.GetFaseSideOffset(x, out double faceOffset, out double cutOffset);
                    double side = x.FacingOrientation.DotProduct(vector) < 0 ? -1 : 1;
                    Line line = x.GetLocationCurveLine();
                    if (Math.Abs(line.Direction.CrossProduct(x.FacingOrientation).DotProduct(vector)) > Math.Abs(x.FacingOrientation.DotProduct(vector)))
                    {
                        faceOffset = cutOffset = x.GetH() / 2;
                    }

                    return new[] { line.GetEndPoint(0), line.GetEndPoint(1) }
                        .SelectMany(p => new[] { p.DotProduct(vector) + side * faceOffset, p.DotProduct(vector) - side * cutOffset });
                })
                .ToList();
            return projections.Count == 0 ? 0 : projections.Max() - projections.Min();
        }
    }
}

using System;
using System.Linq;
using Autodesk.Revit.DB;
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
        /// stacked): from the nearest to the farthest face of their boxes; 0 without members.
        /// </summary>
        public double GetBeamsExtent(Document doc, XYZ vector)
        {
            if (doc == null || vector == null)
            {
                return 0;
            }

            var projections = GetAllBeams(doc)
                .Select(x => x.get_BoundingBox(null))
                .Where(x => x != null)
                .SelectMany(x => new[]
                {
                    new XYZ(x.Min.X, x.Min.Y, x.Min.Z), new XYZ(x.Max.X, x.Min.Y, x.Min.Z),
                    new XYZ(x.Min.X, x.Max.Y, x.Min.Z), new XYZ(x.Min.X, x.Min.Y, x.Max.Z),
                    new XYZ(x.Max.X, x.Max.Y, x.Min.Z), new XYZ(x.Max.X, x.Min.Y, x.Max.Z),
                    new XYZ(x.Min.X, x.Max.Y, x.Max.Z), new XYZ(x.Max.X, x.Max.Y, x.Max.Z),
                })
                .Select(x => x.DotProduct(vector))
                .ToList();
            return projections.Count == 0 ? 0 : projections.Max() - projections.Min();
        }
    }
}

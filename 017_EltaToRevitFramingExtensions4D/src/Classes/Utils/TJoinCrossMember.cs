using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The wall of a T join seen in plan: the middle line of its core and the core's width. Two
    /// walls that meet the same wall from both sides at one place make a cross: their cores
    /// touch or overlap in plan.
    /// </summary>
    public class TJoinCrossMember
    {
        private const double Tolerance = 1e-6;

        public TJoinCrossMember(double coreWidth, Curve coreLayerCurve, WallAndInteger info)
        {
            CoreWidth = coreWidth;
            CoreLayerCurve = coreLayerCurve;
            Info = info;
        }

        public double CoreWidth { get; }

        public Curve CoreLayerCurve { get; }

        public WallAndInteger Info { get; }

        /// <summary>
        /// True when the cores of the two walls touch or overlap in plan: their middle lines come
        /// nearer than half the sum of the core widths.
        /// </summary>
        public bool IsIntersecting(TJoinCrossMember other)
        {
            if (other?.CoreLayerCurve == null || CoreLayerCurve == null)
            {
                return false;
            }

            return GetPlanDistance(CoreLayerCurve, other.CoreLayerCurve) <= (CoreWidth + other.CoreWidth) / 2.0 + Tolerance;
        }

        private static double GetPlanDistance(Curve first, Curve second)
        {
            XYZ a = Flat(first.GetEndPoint(0));
            XYZ b = Flat(first.GetEndPoint(1));
            XYZ c = Flat(second.GetEndPoint(0));
            XYZ d = Flat(second.GetEndPoint(1));
            if (Cross(b - a, c - a) * Cross(b - a, d - a) < 0 && Cross(d - c, a - c) * Cross(d - c, b - c) < 0)
            {
                return 0.0;
            }

            return Math.Min(Math.Min(PointToSegment(a, c, d), PointToSegment(b, c, d)), Math.Min(PointToSegment(c, a, b), PointToSegment(d, a, b)));
        }

        private static XYZ Flat(XYZ point)
        {
            return new XYZ(point.X, point.Y, 0);
        }

        private static double Cross(XYZ u, XYZ v)
        {
            return u.X * v.Y - u.Y * v.X;
        }

        private static double PointToSegment(XYZ point, XYZ start, XYZ end)
        {
            XYZ direction = end - start;
            double length = direction.DotProduct(direction);
            double t = length < Tolerance ? 0.0 : Math.Max(0.0, Math.Min(1.0, (point - start).DotProduct(direction) / length));
            return point.DistanceTo(start + direction * t);
        }
    }
}

// Stand-in for the host API (RevitAPI): the curve-curve intersection that Curve.Intersect reports.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Computes the intersections for Curve.Intersect: line with line and line with arc in closed
    /// form, parallel lines by comparing their spans along the first line, and every other pair
    /// through the crossings of their tessellations.
    /// </summary>
    internal static class CurveIntersections
    {
        private const double Tolerance = 1.0e-9;

        internal static SetComparisonResult LineLine(Line a, Line b, IntersectionResultArray results)
        {
            XYZ d1 = a.Direction, d2 = b.Direction;
            XYZ w = a.Origin.Subtract(b.Origin);
            XYZ cross = d1.CrossProduct(d2);
            if (cross.GetLength() < 1.0e-9)
            {
                // Parallel: collinear lines overlap along a stretch, others are disjoint.
                XYZ offset = b.Origin.Subtract(a.Origin);
                if (offset.Subtract(d1.Multiply(offset.DotProduct(d1))).GetLength() > 1.0e-6)
                    return SetComparisonResult.Disjoint;
                if (!a.IsBound || !b.IsBound)
                {
                    if (!a.IsBound && !b.IsBound) return SetComparisonResult.Equal;
                    return a.IsBound ? SetComparisonResult.Subset : SetComparisonResult.Superset;
                }

                double a0 = a.GetEndParameter(0), a1 = a.GetEndParameter(1);
                double b0 = Proj(a, b.GetEndPoint(0)), b1 = Proj(a, b.GetEndPoint(1));
                if (b0 > b1) (b0, b1) = (b1, b0);
                double lo = Math.Max(a0, b0), hi = Math.Min(a1, b1);
                if (hi < lo - 1.0e-6)
                    return SetComparisonResult.Disjoint;
                if (Math.Abs(hi - lo) <= 1.0e-6)
                {
                    results.Append(Result(a, lo, b));
                    return SetComparisonResult.Overlap;
                }

                bool aInB = a0 >= b0 - 1.0e-6 && a1 <= b1 + 1.0e-6;
                bool bInA = b0 >= a0 - 1.0e-6 && b1 <= a1 + 1.0e-6;
                if (aInB && bInA) return SetComparisonResult.Equal;
                if (aInB) return SetComparisonResult.Subset;
                if (bInA) return SetComparisonResult.Superset;
                return SetComparisonResult.Overlap;
            }

            double aa = d1.DotProduct(d1), bb = d1.DotProduct(d2), cc = d2.DotProduct(d2);
            double dd = d1.DotProduct(w), ee = d2.DotProduct(w);
            double denominator = aa * cc - bb * bb;
            double s = (bb * ee - cc * dd) / denominator;
            double t = (aa * ee - bb * dd) / denominator;
            XYZ p = a.Origin.Add(d1.Multiply(s));
            XYZ q = b.Origin.Add(d2.Multiply(t));
            if (p.DistanceTo(q) > 1.0e-6)
                return SetComparisonResult.Disjoint;
            if (!Inside(a, s) || !Inside(b, t))
                return SetComparisonResult.Disjoint;
            results.Append(new IntersectionResult { XYZPoint = p, Parameter = s, UVPoint = new UV(s, t) });
            return SetComparisonResult.Overlap;
        }

        internal static SetComparisonResult LineArc(Line line, Arc arc, IntersectionResultArray results, bool swap = false)
        {
            XYZ n = arc.Normal;
            var candidates = new List<XYZ>();
            double along = line.Direction.DotProduct(n);
            if (Math.Abs(along) < 1.0e-9)
            {
                if (Math.Abs(line.Origin.Subtract(arc.Center).DotProduct(n)) > 1.0e-6)
                    return SetComparisonResult.Disjoint;
                // In the arc's plane: the line meets the circle at up to two points.
                XYZ f = line.Origin.Subtract(arc.Center);
                double b = 2 * f.DotProduct(line.Direction);
                double c = f.DotProduct(f) - arc.Radius * arc.Radius;
                double disc = b * b - 4 * c;
                if (disc < -1.0e-9)
                    return SetComparisonResult.Disjoint;
                disc = Math.Sqrt(Math.Max(0, disc));
                candidates.Add(line.Origin.Add(line.Direction.Multiply((-b - disc) / 2)));
                if (disc > 1.0e-9)
                    candidates.Add(line.Origin.Add(line.Direction.Multiply((-b + disc) / 2)));
            }
            else
            {
                double s = arc.Center.Subtract(line.Origin).DotProduct(n) / along;
                XYZ p = line.Origin.Add(line.Direction.Multiply(s));
                if (Math.Abs(p.DistanceTo(arc.Center) - arc.Radius) < 1.0e-6)
                    candidates.Add(p);
            }

            foreach (XYZ p in candidates)
            {
                double s = p.Subtract(line.Origin).DotProduct(line.Direction);
                double t = arc.ParameterOf(p);
                if (!Inside(line, s) || (arc.IsBound && t > arc.GetEndParameter(1) + 1.0e-9))
                    continue;
                results.Append(new IntersectionResult { XYZPoint = p, Parameter = swap ? t : s, UVPoint = swap ? new UV(t, s) : new UV(s, t) });
            }

            return results.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        internal static SetComparisonResult Polylines(Curve a, Curve b, IntersectionResultArray results)
        {
            // For pairs such as arc with arc, points come only from the 32 chords of each
            // tessellation, so they are approximate and a touching point can be missed, where
            // Revit intersects the curves themselves; overlapping stretches are never reported
            // here as Equal, Subset or Superset.
            IList<XYZ> pa = a.Tessellate();
            IList<XYZ> pb = b.Tessellate();
            var found = new List<XYZ>();
            for (int i = 0; i + 1 < pa.Count; i++)
            {
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    XYZ p = SegmentSegment(pa[i], pa[i + 1], pb[j], pb[j + 1]);
                    if (p != null && !found.Exists(x => x.IsAlmostEqualTo(p, 1.0e-6)))
                        found.Add(p);
                }
            }

            foreach (XYZ p in found)
            {
                IntersectionResult onA = a.Project(p);
                results.Append(new IntersectionResult { XYZPoint = p, Parameter = onA.Parameter, UVPoint = new UV(onA.Parameter, b.Project(p).Parameter) });
            }

            return found.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        private static XYZ SegmentSegment(XYZ p1, XYZ p2, XYZ q1, XYZ q2)
        {
            XYZ d1 = p2.Subtract(p1), d2 = q2.Subtract(q1), w = p1.Subtract(q1);
            double a = d1.DotProduct(d1), b = d1.DotProduct(d2), c = d2.DotProduct(d2);
            double d = d1.DotProduct(w), e = d2.DotProduct(w);
            double den = a * c - b * b;
            if (Math.Abs(den) < 1.0e-18)
                return null;
            double s = (b * e - c * d) / den, t = (a * e - b * d) / den;
            if (s < -Tolerance || s > 1 + Tolerance || t < -Tolerance || t > 1 + Tolerance)
                return null;
            XYZ p = p1.Add(d1.Multiply(s));
            return p.DistanceTo(q1.Add(d2.Multiply(t))) < 1.0e-6 ? p : null;
        }

        private static double Proj(Line line, XYZ point) => point.Subtract(line.Origin).DotProduct(line.Direction);

        private static bool Inside(Line line, double parameter) =>
            !line.IsBound || (parameter >= line.GetEndParameter(0) - 1.0e-6 && parameter <= line.GetEndParameter(1) + 1.0e-6);

        private static IntersectionResult Result(Line a, double parameter, Line b)
        {
            XYZ p = a.Evaluate(parameter, false);
            return new IntersectionResult { XYZPoint = p, Parameter = parameter, UVPoint = new UV(parameter, Proj(b, p)) };
        }
    }
}

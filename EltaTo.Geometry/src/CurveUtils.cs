using System.Linq;
using EltaTo.Geometry.Extensions;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class CurveUtils
    {
        /// <summary>
        /// End point 0 or 1 of a bound curve; null for a missing or unbound curve.
        /// </summary>
        public static XYZ GetEndPoint(Curve c, int index)
        {
            try
            {
                if (c != null && c.IsBound)
                    return c.GetEndPoint(index);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// A line lengthened by atStart before its start and by atEnd after its end; other curves
        /// are returned as they are.
        /// </summary>
        public static Curve LenthenCurve(this Curve curve, double atStart, double atEnd)
        {
            if (!(curve is Line line))
            {
                return curve.Clone();
            }
            XYZ direction = line.Direction.Normalize();
            return Line.CreateBound(line.GetEndPoint(0) - direction * atStart, line.GetEndPoint(1) + direction * atEnd);
        }

        /// <summary>
        /// The curve running the other way.
        /// </summary>
        public static Curve ReverseCurve(this Curve curve)
        {
            return curve.CreateReversed();
        }

        /// <summary>
        /// A copy of the curve made unbound, so it meets what lies beyond its ends.
        /// </summary>
        public static Curve MakeUnbound(Curve curve)
        {
            if (curve == null)
            {
                return null;
            }

            return curve.MakeUnbound();
        }

        /// <summary>
        /// The curves share an end point within the tolerance.
        /// </summary>
        public static bool AreConnected(Curve first, Curve second, double tolerance)
        {
            if (first == null || second == null || !first.IsBound || !second.IsBound)
            {
                return false;
            }

            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (first.GetEndPoint(i).DistanceTo(second.GetEndPoint(j)) <= tolerance)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static XYZ GetMiddlePointOfCurve(Curve c)
        {
            return c.Evaluate(0.5, true);
        }

        /// <summary>
        /// The point lies on the curve within the tolerance.
        /// </summary>
        public static bool IsOnCurve(this Curve c, XYZ p, double tolerance)
        {
            return p != null && c.Distance(p) <= tolerance;
        }

        /// <summary>
        /// Curve other lies on curve c: its end points and its middle are on c within the
        /// tolerance.
        /// </summary>
        public static bool IsOnCurve(this Curve c, Curve other, double tolerance)
        {
            if (c == null || other == null)
                return false;

            return IsOnCurve(c, other.GetEndPoint(0), tolerance)
                && IsOnCurve(c, other.GetEndPoint(1), tolerance)
                && IsOnCurve(c, GetMiddlePointOfCurve(other), tolerance);
        }

        /// <summary>
        /// Same end points in either order and the same middle, within the tolerance.
        /// </summary>
        public static bool AreEqualInAnyDirection(this Curve c, Curve other, double tolerance = 0.0001)
        {
            if (c == null || other == null)
                return false;

            var a0 = c.GetEndPoint(0);
            var a1 = c.GetEndPoint(1);
            var b0 = other.GetEndPoint(0);
            var b1 = other.GetEndPoint(1);

            bool ends = (a0.IsTwoPointsEqualByDoubleComparison(b0, tolerance) && a1.IsTwoPointsEqualByDoubleComparison(b1, tolerance))
                     || (a0.IsTwoPointsEqualByDoubleComparison(b1, tolerance) && a1.IsTwoPointsEqualByDoubleComparison(b0, tolerance));

            return ends && GetMiddlePointOfCurve(c).IsTwoPointsEqualByDoubleComparison(GetMiddlePointOfCurve(other), tolerance);
        }

        /// <summary>
        /// Both lists hold the same curves in the same order (each compared in any direction,
        /// tolerance 0.0001).
        /// </summary>
        public static bool AreEqual(this List<Curve> curves, List<Curve> other)
        {
            if (curves == null || other == null || curves.Count != other.Count)
                return false;

            for (int i = 0; i < curves.Count; i++)
            {
                if (!AreEqualInAnyDirection(curves[i], other[i], 0.0001))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The grid's line or arc.
        /// </summary>
        public static Curve GetGridCurve(Grid grid)
        {
            return grid?.Curve;
        }

        /// <summary>
        /// Both curves are lines along one infinite line (parallel, and the start of the second
        /// lies on the first's line within 1e-6).
        /// </summary>
        public static bool IsCollinearCurves(Curve c1, Curve c2)
        {
            if (c1 is not Line l1 || c2 is not Line l2 || !l1.Direction.AreParallel(l2.Direction))
                return false;
            var origin = l1.IsBound ? l1.GetEndPoint(0) : l1.Origin;
            var offset = (l2.IsBound ? l2.GetEndPoint(0) : l2.Origin) - origin;
            return offset.CrossProduct(l1.Direction.Normalize()).GetLength() < 1e-6;
        }

        /// <summary>
        /// Index (0 or 1) of the end of the curve nearer to the point; 0 when both are as near.
        /// </summary>
        public static int CloserEndToPoint(this Curve c, XYZ point)
        {
            return c.GetEndPoint(1).DistanceTo(point) < c.GetEndPoint(0).DistanceTo(point) ? 1 : 0;
        }

        /// <summary>
        /// The curve turned, if needed, so that it runs along the direction (start to end).
        /// </summary>
        public static Curve MakeCurveGoDirection(this Curve c, XYZ direction)
        {
            return VectorUtils.GetVectorOfCurve(c).DotProduct(direction) < 0 ? c.CreateReversed() : c;
        }

        /// <summary>
        /// The start and end point of the curve.
        /// </summary>
        public static List<XYZ> GetEndPoints(this Curve c)
        {
            return new List<XYZ> { c.GetEndPoint(0), c.GetEndPoint(1) };
        }

        /// <summary>
        /// The end points of all curves, in curve order; with removeDuplicates a point shared by
        /// curves is given once.
        /// </summary>
        public static List<XYZ> GetEndPoints(this List<Curve> curves, bool removeDuplicates)
        {
            return GetPointsOfCurves(curves, removeDuplicates, false, false, false);
        }

        /// <summary>
        /// The points of the curves, in curve order: start and end points, or only the starts or
        /// only the ends; addMiddlePoints adds each curve's middle after its ends; removeDuplicates
        /// gives a shared point once.
        /// </summary>
        public static List<XYZ> GetPointsOfCurves(List<Curve> curves, bool removeDuplicates, bool onlyStartPoints, bool onlyEndPoints, bool addMiddlePoints)
        {
            var points = new List<XYZ>();
            foreach (Curve c in curves ?? new List<Curve>())
            {
                if (!onlyEndPoints)
                    points.Add(c.GetEndPoint(0));
                if (!onlyStartPoints)
                    points.Add(c.GetEndPoint(1));
                if (addMiddlePoints)
                    points.Add(GetMiddlePointOfCurve(c));
            }
            if (!removeDuplicates)
                return points;

            var distinct = new List<XYZ>();
            foreach (XYZ p in points)
            {
                if (!distinct.Any(d => d.IsTwoPointsEqualByDoubleComparison(p)))
                    distinct.Add(p);
            }
            return distinct;
        }

        /// <summary>
        /// One line between the two points of the curves' ends that lie farthest apart; null when
        /// there are no curves.
        /// </summary>
        public static Line ConnectToOneLineByMostDistantPoints(List<Curve> curves)
        {
            var farthest = GetPointsOfCurves(curves, true, false, false, false).GetMostDistantTwoPoints();
            return farthest == null ? null : Line.CreateBound(farthest[0], farthest[1]);
        }

        /// <summary>
        /// The curve equals one of the curves, in either direction.
        /// </summary>
        public static bool IsCurvesEqualAnyDirection(Curve c, List<Curve> curves)
        {
            return curves != null && curves.Any(x => c.AreEqualInAnyDirection(x));
        }

        /// <summary>
        /// The curves with repeats left out (equal in either direction), first ones kept.
        /// </summary>
        public static List<Curve> RemoveEqualCurvesAnyDirection(this List<Curve> curves)
        {
            var result = new List<Curve>();
            foreach (Curve c in curves)
            {
                if (!IsCurvesEqualAnyDirection(c, result))
                    result.Add(c);
            }
            return result;
        }

        /// <summary>
        /// The point lies on the curve (within 1e-6).
        /// </summary>
        public static bool IsPointOnCurve(this Curve c, XYZ p)
        {
            return IsOnCurve(c, p, 1e-6);
        }

        /// <summary>
        /// The point lies on the curve but is not one of its end points.
        /// </summary>
        public static bool IsOnCurveAndNotEndPoint(this Curve c, XYZ p)
        {
            return IsPointOnCurve(c, p)
                && !c.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(p)
                && !c.GetEndPoint(1).IsTwoPointsEqualByDoubleComparison(p);
        }

        /// <summary>
        /// The curves share an end point.
        /// </summary>
        public static bool AreConnected(this Curve c, Curve other)
        {
            return c.GetEndPoints().Any(p => other.GetEndPoints().Any(o => o.IsTwoPointsEqualByDoubleComparison(p)));
        }

        /// <summary>
        /// Both curves have an end point at the point.
        /// </summary>
        public static bool AreConnectedInEndPoint(this Curve c, Curve other, XYZ point)
        {
            return c.GetEndPoints().Any(p => p.IsTwoPointsEqualByDoubleComparison(point))
                && other.GetEndPoints().Any(p => p.IsTwoPointsEqualByDoubleComparison(point));
        }

        /// <summary>
        /// The curves' chords run in the same or the opposite direction.
        /// </summary>
        public static bool AreParallel(this Curve c, Curve other)
        {
            return VectorUtils.GetVectorOfCurve(c).AreParallel(VectorUtils.GetVectorOfCurve(other));
        }

        /// <summary>
        /// The curves' chords run in the same or the opposite direction: the cross product of
        /// their unit directions is shorter than the tolerance. A missing curve is parallel to none.
        /// </summary>
        public static bool AreParallel(Curve c, Curve other, double tolerance)
        {
            if (c == null || other == null)
                return false;
            XYZ a = VectorUtils.GetVectorOfCurve(c);
            XYZ b = VectorUtils.GetVectorOfCurve(other);
            if (a.IsZeroLength() || b.IsZeroLength())
                return false;
            return a.CrossProduct(b).GetLength() < tolerance;
        }

        /// <summary>
        /// The line lengthened by atStart before its start and by atEnd after its end.
        /// </summary>
        public static Line LengthenLine(Line line, double atStart, double atEnd)
        {
            return (Line)line.LenthenCurve(atStart, atEnd);
        }

        /// <summary>
        /// Where the curves meet: the crossing points, or for curves lying along each other the
        /// end points of each that lie on the other.
        /// </summary>
        public static List<XYZ> GetIntersectPoints(this Curve c, Curve other)
        {
            var points = c.GetIntersectPointsReal(other);
            if (points.Count == 0 && IsIntersectingAlong(c.Intersect(other)))
            {
                points.AddRange(c.GetEndPoints().Where(p => IsPointOnCurve(other, p)));
                points.AddRange(other.GetEndPoints().Where(p => IsPointOnCurve(c, p) && !points.Any(q => q.IsTwoPointsEqualByDoubleComparison(p))));
            }
            return points;
        }

        private static bool IsIntersectingAlong(SetComparisonResult result)
        {
            return result == SetComparisonResult.Subset || result == SetComparisonResult.Superset || result == SetComparisonResult.Equal;
        }
    }
}

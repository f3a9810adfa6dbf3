using System;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;

namespace EltaTo.Geometry
{
    public static class VectorUtils
    {
        /// <summary>
        /// Unit vector from a to b.
        /// </summary>
        public static XYZ GetVector(this XYZ a, XYZ b)
        {
            return (b - a).Normalize();
        }

        /// <summary>
        /// Unit vector from the curve's start to its end; a line's direction, bound or not.
        /// </summary>
        public static XYZ GetVectorOfCurve(this Curve c)
        {
            return c is Line line ? line.Direction.Normalize() : GetVector(c.GetEndPoint(0), c.GetEndPoint(1));
        }

        /// <summary>
        /// Unit vector from the curve's end of that index (0 start, 1 end) toward its other end.
        /// </summary>
        public static XYZ GetVectorOfCurveFromEndPoint(this Curve c, int endIndex)
        {
            return GetVector(c.GetEndPoint(endIndex), c.GetEndPoint(1 - endIndex));
        }

        /// <summary>
        /// The curve's vector turned, if needed, to the positive direction: positive X, or for a
        /// vector across X positive Y, or for a vertical one positive Z.
        /// </summary>
        public static XYZ GetVectorOfCurveByToPositiveDirection(this Curve c)
        {
            var v = GetVectorOfCurve(c);

            double sign = Math.Abs(v.X) > 1e-9 ? v.X : Math.Abs(v.Y) > 1e-9 ? v.Y : v.Z;

            return sign < 0 ? v.Negate() : v;
        }

        /// <summary>
        /// Whether point lies to the left of the line from startPoint along direction, looking
        /// down normal: True on the left, False on the right, UseDefault on the line.
        /// </summary>
        public static TriState isOnTheLeft(Document doc, XYZ startPoint, XYZ direction, XYZ normal, XYZ point)
        {
            double side = direction.CrossProduct(point - startPoint).DotProduct(normal);

            if (side > 1e-9)
                return TriState.True;
            if (side < -1e-9)
                return TriState.False;

            return TriState.UseDefault;
        }

        /// <summary>
        /// v turns to the left (counter-clockwise about normal) from vectorBy.
        /// </summary>
        public static bool isOnTheLeftByCrossProduct(XYZ v, XYZ vectorBy, XYZ normal)
        {
            return vectorBy.CrossProduct(v).DotProduct(normal) > 1e-9;
        }

        /// <summary>
        /// The vectors are equal, or opposite, coordinate by coordinate within the tolerance.
        /// </summary>
        public static bool IsVectorsEqualAnySideByPointCompare(this XYZ a, XYZ b, double tolerance)
        {
            return a.IsTwoPointsEqualByDoubleComparison(b, tolerance) || a.IsTwoPointsEqualByDoubleComparison(b.Negate(), tolerance);
        }

        /// <summary>
        /// The direction of the vector within the plane: its part along the plane, of length one.
        /// A vector normal to the plane gives the zero vector.
        /// </summary>
        public static XYZ GetVectorOnPlane(this XYZ vector, Plane plane)
        {
            XYZ onPlane = vector - plane.Normal * plane.Normal.DotProduct(vector);
            return onPlane.IsZeroLength() ? XYZ.Zero : onPlane.Normalize();
        }

        /// <summary>
        /// The direction from the first point to the second within the plane, of length one.
        /// </summary>
        public static XYZ GetVectorOnPlane(XYZ from, XYZ to, Plane plane)
        {
            return (to - from).GetVectorOnPlane(plane);
        }

        /// <summary>
        /// The vector points the same way as the other, or is the zero vector.
        /// </summary>
        public static bool IsVectorsEqualOrZero(this XYZ a, XYZ b)
        {
            return a.IsZeroLength() || a.Normalize().IsAlmostEqualTo(b.Normalize());
        }

        /// <summary>
        /// Point a lies farther than point b along the direction (by more than 1e-6).
        /// </summary>
        public static bool IsPointGreatherThenInVector(XYZ a, XYZ b, XYZ direction)
        {
            return (a - b).DotProduct(direction.Normalize()) > 1e-6;
        }

        /// <summary>
        /// The vectors point the same way or opposite ways (unit vectors compared within the
        /// host's tolerance).
        /// </summary>
        public static bool IsVectorsEqualAnySide(this XYZ a, XYZ b)
        {
            var x = a.Normalize();
            var y = b.Normalize();
            return x.IsAlmostEqualTo(y) || x.IsAlmostEqualTo(y.Negate());
        }

        /// <summary>
        /// True when the vectors are parallel, pointing the same way or opposite ways.
        /// </summary>
        public static bool IsCollinearVectors(XYZ a, XYZ b)
        {
            return a.Normalize().CrossProduct(b.Normalize()).IsZeroLength();
        }

        /// <summary>
        /// True when the vectors are parallel, pointing the same way or opposite ways: their unit
        /// vectors' cross product is shorter than the tolerance.
        /// </summary>
        public static bool IsCollinearVectors(this XYZ a, XYZ b, double tolerance = 1e-9)
        {
            return a.Normalize().CrossProduct(b.Normalize()).GetLength() < tolerance;
        }

        /// <summary>
        /// The vectors point the same way or opposite ways (their unit vectors' cross product is
        /// shorter than 1e-6); a zero or null vector is parallel to none.
        /// </summary>
        public static bool AreParallel(this XYZ a, XYZ b)
        {
            if (a == null || b == null || a.IsZeroLength() || b.IsZeroLength())
                return false;
            return a.Normalize().CrossProduct(b.Normalize()).GetLength() < 1e-6;
        }

        /// <summary>
        /// The vector points to the side the other one points to: the cosine of the angle between
        /// them is more than the tolerance.
        /// </summary>
        public static bool IsVectorPointingToSide(this XYZ vector, XYZ side, double tolerance = 1e-6)
        {
            return vector.Normalize().DotProduct(side.Normalize()) > tolerance;
        }

        /// <summary>
        /// The direction or its opposite, whichever points to the same side as the vector (the
        /// direction itself for a vector across it).
        /// </summary>
        public static XYZ PickVector(this XYZ direction, XYZ vector)
        {
            return direction.DotProduct(vector) < 0 ? direction.Negate() : direction;
        }

        /// <summary>
        /// Vectors are equal when they point the same way within the host's tolerance.
        /// </summary>
        public static bool IsVectorsEqual(this XYZ a, XYZ b)
        {
            return a.IsAlmostEqualTo(b);
        }

        /// <summary>
        /// The vector turned by the angle (radians) about the axis, counterclockwise when the axis
        /// points at the viewer.
        /// </summary>
        public static XYZ RotateVector(XYZ vector, XYZ axis, double angle)
        {
            return Transform.CreateRotation(axis, angle).OfVector(vector);
        }

        public static XYZ GetCrossProduct(XYZ a, XYZ b)
        {
            return a.CrossProduct(b);
        }

        /// <summary>
        /// The vectors are at right angles within the tolerance (their unit vectors' dot product).
        /// </summary>
        public static bool IsVectorsPerpendicular(this XYZ a, XYZ b, double tolerance = 1e-6)
        {
            return Math.Abs(a.Normalize().DotProduct(b.Normalize())) < tolerance;
        }

        /// <summary>
        /// The wall's exterior direction, square to its location line.
        /// </summary>
        public static XYZ GetWallNormal(this Wall wall)
        {
            return wall.Orientation;
        }
    }
}

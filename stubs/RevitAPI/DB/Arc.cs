// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Arc, a circular arc (or circle) in a plane.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double start, double end, bool bound)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection;
            YDirection = yDirection;
            StartParameter = start;
            EndParameter = end;
            IsBound = bound;
        }

        public XYZ Center { get; }

        public double Radius { get; }

        public XYZ XDirection { get; }

        public XYZ YDirection { get; }

        public XYZ Normal => XDirection.CrossProduct(YDirection).Normalize();

        public override bool IsCyclic => true;

        public override double Period => 2 * Math.PI;

        public override double Length => Radius * (IsBound ? EndParameter - StartParameter : 2 * Math.PI);

        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0, b = pointOnArc, c = end1;
            XYZ ab = b.Subtract(a);
            XYZ ac = c.Subtract(a);
            XYZ normalRaw = ab.CrossProduct(ac);
            double n2 = normalRaw.DotProduct(normalRaw);
            if (n2 < 1e-18)
                throw new Exceptions.ArgumentsInconsistentException("The points are collinear.");
            // Circumcentre of the triangle a, b, c.
            XYZ toCenter = normalRaw.CrossProduct(ab).Multiply(ac.DotProduct(ac))
                .Add(ac.CrossProduct(normalRaw).Multiply(ab.DotProduct(ab)))
                .Divide(2 * n2);
            XYZ center = a.Add(toCenter);
            double radius = toCenter.GetLength();
            // Running a -> b -> c counter-clockwise about the normal.
            XYZ normal = b.Subtract(a).CrossProduct(c.Subtract(b)).Normalize();
            XYZ x = a.Subtract(center).Normalize();
            XYZ y = normal.CrossProduct(x).Normalize();
            double end = AngleOf(c.Subtract(center), x, y);
            if (end < 1e-12)
                end = 2 * Math.PI;
            return new Arc(center, radius, x, y, 0, end, true);
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) =>
            Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 0)
                throw new Exceptions.ArgumentException("The radius must be positive.");
            if (endAngle <= startAngle)
                throw new Exceptions.ArgumentsInconsistentException("The end angle must be greater than the start angle.");
            // Axes are normalised here and never checked for being perpendicular; Revit rejects
            // axes that are not unit length or not orthogonal.
            return new Arc(center, radius, xAxis.Normalize(), yAxis.Normalize(), startAngle, endAngle, true);
        }

        private static double AngleOf(XYZ v, XYZ x, XYZ y)
        {
            double angle = Math.Atan2(v.DotProduct(y), v.DotProduct(x));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        protected override XYZ PointAt(double parameter) =>
            Center.Add(XDirection.Multiply(Radius * Math.Cos(parameter))).Add(YDirection.Multiply(Radius * Math.Sin(parameter)));

        protected override XYZ TangentAt(double parameter) =>
            XDirection.Multiply(-Radius * Math.Sin(parameter)).Add(YDirection.Multiply(Radius * Math.Cos(parameter)));

        protected override XYZ SecondDerivativeAt(double parameter) =>
            XDirection.Multiply(-Radius * Math.Cos(parameter)).Add(YDirection.Multiply(-Radius * Math.Sin(parameter)));

        protected override Curve Copy() => new Arc(Center, Radius, XDirection, YDirection, StartParameter, EndParameter, IsBound) { Reference = Reference, GraphicsStyleId = GraphicsStyleId };

        protected override Curve TransformedCopy(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection);
            XYZ y = transform.OfVector(YDirection);
            return new Arc(transform.OfPoint(Center), Radius * x.GetLength(), x.Normalize(), y.Normalize(), StartParameter, EndParameter, IsBound);
        }

        protected override Curve ReversedCopy() =>
            new Arc(Center, Radius, XDirection, YDirection.Negate(), -EndParameter, -StartParameter, IsBound);

        public override IList<XYZ> Tessellate()
        {
            double start = IsBound ? StartParameter : 0;
            double end = IsBound ? EndParameter : 2 * Math.PI;
            // Steps of at most π/24 radians with at least two segments; Revit picks tessellation
            // points by its own tolerance, so point counts may differ.
            int segments = Math.Max(2, (int)Math.Ceiling((end - start) / (Math.PI / 24)));
            var points = new List<XYZ>(segments + 1);
            for (int i = 0; i <= segments; i++)
                points.Add(PointAt(start + (end - start) * i / segments));
            return points;
        }

        public override IntersectionResult Project(XYZ point)
        {
            XYZ v = point.Subtract(Center);
            XYZ inPlane = v.Subtract(Normal.Multiply(v.DotProduct(Normal)));
            double t = inPlane.IsZeroLength() ? StartParameter : AngleOf(inPlane, XDirection, YDirection);
            if (IsBound)
            {
                while (t < StartParameter - 1e-12) t += 2 * Math.PI;
                while (t > StartParameter + 2 * Math.PI) t -= 2 * Math.PI;
                if (t > EndParameter + 1e-12)
                {
                    double toStart = PointAt(StartParameter).DistanceTo(point);
                    double toEnd = PointAt(EndParameter).DistanceTo(point);
                    t = toStart <= toEnd ? StartParameter : EndParameter;
                }
            }

            XYZ closest = PointAt(t);
            return new IntersectionResult { XYZPoint = closest, Parameter = t, Distance = closest.DistanceTo(point) };
        }

        /// <summary>The raw parameter of a point on the circle, inside the arc's range when it lies on the arc.</summary>
        internal double ParameterOf(XYZ point)
        {
            double t = AngleOf(point.Subtract(Center), XDirection, YDirection);
            while (t < StartParameter - 1e-9) t += 2 * Math.PI;
            return t;
        }
    }
}

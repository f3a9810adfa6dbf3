// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Ellipse, an elliptical arc in a plane.
using System;

namespace Autodesk.Revit.DB
{
    public class Ellipse : Curve
    {
        private Ellipse(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double start, double end, bool bound)
        {
            Center = center;
            RadiusX = radiusX;
            RadiusY = radiusY;
            XDirection = xDirection;
            YDirection = yDirection;
            StartParameter = start;
            EndParameter = end;
            IsBound = bound;
        }

        public XYZ Center { get; }

        public double RadiusX { get; }

        public double RadiusY { get; }

        public XYZ XDirection { get; }

        public XYZ YDirection { get; }

        public XYZ Normal => XDirection.CrossProduct(YDirection).Normalize();

        public override bool IsCyclic => true;

        public override double Period => 2 * Math.PI;

        /// <summary>
        /// Here the directions are only normalized and never checked; Revit throws
        /// ArgumentException for direction vectors that are not unit length or not perpendicular.
        /// </summary>
        public static Curve CreateCurve(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double startParameter, double endParameter) =>
            new Ellipse(center, radiusX, radiusY, xDirection.Normalize(), yDirection.Normalize(), startParameter, endParameter, true);

        protected override XYZ PointAt(double parameter) =>
            Center.Add(XDirection.Multiply(RadiusX * Math.Cos(parameter))).Add(YDirection.Multiply(RadiusY * Math.Sin(parameter)));

        protected override XYZ TangentAt(double parameter) =>
            XDirection.Multiply(-RadiusX * Math.Sin(parameter)).Add(YDirection.Multiply(RadiusY * Math.Cos(parameter)));

        protected override XYZ SecondDerivativeAt(double parameter) =>
            XDirection.Multiply(-RadiusX * Math.Cos(parameter)).Add(YDirection.Multiply(-RadiusY * Math.Sin(parameter)));

        protected override Curve Copy() => new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection, StartParameter, EndParameter, IsBound);

        protected override Curve TransformedCopy(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection);
            XYZ y = transform.OfVector(YDirection);
            return new Ellipse(transform.OfPoint(Center), RadiusX * x.GetLength(), RadiusY * y.GetLength(), x.Normalize(), y.Normalize(), StartParameter, EndParameter, IsBound);
        }

        protected override Curve ReversedCopy() =>
            new Ellipse(Center, RadiusX, RadiusY, XDirection, YDirection.Negate(), -EndParameter, -StartParameter, IsBound);
    }
}

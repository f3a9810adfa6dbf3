// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Line, a bound or unbound straight line.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>The host's shortest curve length in feet (1/256 ft).</summary>
        internal const double ShortCurveTolerance = 1.0 / 256.0;

        private Line(XYZ origin, XYZ direction, double start, double end, bool bound)
        {
            Origin = origin;
            Direction = direction;
            StartParameter = start;
            EndParameter = end;
            IsBound = bound;
        }

        /// <summary>The start point of a bound line, or the given point of an unbound one.</summary>
        public XYZ Origin { get; }

        /// <summary>Unit direction of the line.</summary>
        public XYZ Direction { get; }

        public override double Length => IsBound ? EndParameter - StartParameter : double.PositiveInfinity;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null || endpoint2 == null)
                throw new Exceptions.ArgumentNullException("endpoint");
            double length = endpoint1.DistanceTo(endpoint2);
            if (length < ShortCurveTolerance)
                throw new Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
            return new Line(endpoint1, endpoint2.Subtract(endpoint1).Normalize(), 0, length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction == null || direction.IsZeroLength())
                throw new Exceptions.ArgumentException("The direction is zero length.");
            return new Line(origin, direction.Normalize(), 0, 0, false);
        }

        protected override XYZ PointAt(double parameter) => Origin.Add(Direction.Multiply(parameter));

        protected override XYZ TangentAt(double parameter) => Direction;

        protected override Curve Copy() => new Line(Origin, Direction, StartParameter, EndParameter, IsBound) { Reference = Reference, GraphicsStyleId = GraphicsStyleId };

        protected override Curve TransformedCopy(Transform transform)
        {
            if (IsBound)
                return CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
            return new Line(transform.OfPoint(Origin), transform.OfVector(Direction).Normalize(), StartParameter, EndParameter, false);
        }

        protected override Curve ReversedCopy()
        {
            if (!IsBound)
                return new Line(Origin, Direction.Negate(), 0, 0, false);
            return CreateBound(GetEndPoint(1), GetEndPoint(0));
        }

        public override IList<XYZ> Tessellate()
        {
            if (!IsBound)
                throw new Exceptions.InvalidOperationException("The curve is unbound.");
            return new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };
        }

        public override IntersectionResult Project(XYZ point)
        {
            double t = point.Subtract(Origin).DotProduct(Direction);
            if (IsBound)
                t = Math.Max(StartParameter, Math.Min(EndParameter, t));
            XYZ closest = PointAt(t);
            return new IntersectionResult { XYZPoint = closest, Parameter = t, Distance = closest.DistanceTo(point) };
        }
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Curve, a parametric curve. Lines and arcs compute
// exactly; other curves are followed through their tessellation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Derives end points, evaluation, frames and parameter mapping from the raw-parameter PointAt
    /// and TangentAt of each kind of curve, and falls back on sampling for length, projection and
    /// intersection.
    /// </summary>
    public abstract class Curve : GeometryObject
    {
        protected double StartParameter;
        protected double EndParameter;

        public bool IsBound { get; protected set; } = true;

        public virtual bool IsCyclic => false;

        public virtual double Period => 0;

        public Reference Reference { get; set; }

        /// <summary>
        /// Here this is the sum of the chords of Tessellate, so on a curved stretch it comes out
        /// shorter than the true length that Revit gives.
        /// </summary>
        public virtual double Length => Tessellate().Zip(Tessellate().Skip(1), (a, b) => a.DistanceTo(b)).Sum();

        public double ApproximateLength => Length;

        /// <summary>Point at a raw parameter.</summary>
        protected abstract XYZ PointAt(double parameter);

        /// <summary>First derivative at a raw parameter.</summary>
        protected abstract XYZ TangentAt(double parameter);

        /// <summary>Second derivative at a raw parameter.</summary>
        protected virtual XYZ SecondDerivativeAt(double parameter) => XYZ.Zero;

        /// <summary>A copy of the curve of the same kind.</summary>
        protected abstract Curve Copy();

        /// <summary>The same curve with its geometry mapped by a transform.</summary>
        protected abstract Curve TransformedCopy(Transform transform);

        /// <summary>The same curve running the other way.</summary>
        protected abstract Curve ReversedCopy();

        public XYZ GetEndPoint(int index)
        {
            if (!IsBound)
                throw new Exceptions.InvalidOperationException("The curve is unbound.");
            return PointAt(GetEndParameter(index));
        }

        /// <summary>
        /// This throws System.ArgumentOutOfRangeException, unlike Revit, which throws the
        /// ArgumentOutOfRangeException of Autodesk.Revit.Exceptions.
        /// </summary>
        public double GetEndParameter(int index) => index switch
        {
            0 => StartParameter,
            1 => EndParameter,
            _ => throw new ArgumentOutOfRangeException(nameof(index)),
        };

        /// <summary>A reference to an end of the curve, on the element the curve's own reference points to.</summary>
        public Reference GetEndPointReference(int index) =>
            new Reference(null) { ElementId = Reference?.ElementId ?? ElementId.InvalidElementId, GlobalPoint = GetEndPoint(index) };

        public XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? ComputeRawParameter(parameter) : parameter);

        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double raw = normalized ? ComputeRawParameter(parameter) : parameter;
            XYZ tangent = TangentAt(raw);
            XYZ second = SecondDerivativeAt(raw);
            XYZ binormal = tangent.CrossProduct(second);
            var frame = Transform.Identity;
            frame.Origin = PointAt(raw);
            frame.BasisX = tangent;
            frame.BasisY = second;
            frame.BasisZ = binormal;
            return frame;
        }

        public double ComputeNormalizedParameter(double rawParameter) =>
            Math.Abs(EndParameter - StartParameter) < 1e-15 ? 0 : (rawParameter - StartParameter) / (EndParameter - StartParameter);

        public double ComputeRawParameter(double normalizedParameter) =>
            StartParameter + normalizedParameter * (EndParameter - StartParameter);

        public bool IsInside(double parameter) =>
            !IsBound || (parameter >= StartParameter - 1e-9 && parameter <= EndParameter + 1e-9);

        public bool IsInside(double parameter, out int end)
        {
            end = -1;
            if (Math.Abs(parameter - StartParameter) < 1e-9) end = 0;
            else if (Math.Abs(parameter - EndParameter) < 1e-9) end = 1;
            return IsInside(parameter);
        }

        /// <summary>
        /// An unbound copy of the curve, with the same parameterisation; the curve itself stays as it is. The parts
        /// use the curve given back, never the statement form.
        /// </summary>
        public Curve MakeUnbound()
        {
            // Unlike Revit, whose MakeUnbound returns nothing and unbinds the curve itself, only
            // the copy changes here.
            Curve unbound = Copy();
            unbound.IsBound = false;
            return unbound;
        }

        public Curve Clone() => Copy();

        public Curve CreateTransformed(Transform transform) => TransformedCopy(transform);

        public Curve CreateReversed() => ReversedCopy();

        public virtual Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ side = TangentAt(StartParameter).CrossProduct(referenceVector).Normalize();
            return TransformedCopy(Transform.CreateTranslation(side.Multiply(offsetDist)));
        }

        public virtual IList<XYZ> Tessellate()
        {
            // A fixed 33 points, evenly spaced in parameter whatever the curvature, where Revit's
            // tessellation adapts to the curve; an unbound curve is sampled over raw parameters
            // from -100 to 100.
            const int segments = 32;
            double start = IsBound ? StartParameter : -100;
            double end = IsBound ? EndParameter : 100;
            var points = new List<XYZ>(segments + 1);
            for (int i = 0; i <= segments; i++)
                points.Add(PointAt(start + (end - start) * i / segments));
            return points;
        }

        public virtual IntersectionResult Project(XYZ point)
        {
            double best = FindClosestParameter(point);
            XYZ closest = PointAt(best);
            return new IntersectionResult { XYZPoint = closest, Parameter = best, Distance = closest.DistanceTo(point) };
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            if (this is Line a && curve is Line b)
                return CurveIntersections.LineLine(a, b, resultArray);
            if (this is Line line && curve is Arc arc)
                return CurveIntersections.LineArc(line, arc, resultArray);
            if (this is Arc arc2 && curve is Line line2)
                return CurveIntersections.LineArc(line2, arc2, resultArray, swap: true);
            return CurveIntersections.Polylines(this, curve, resultArray);
        }

        public SetComparisonResult Intersect(Curve curve, CurveIntersectResultOption option) => Intersect(curve);

        internal XYZ PointAtRaw(double parameter) => PointAt(parameter);

        internal XYZ TangentAtRaw(double parameter) => TangentAt(parameter);

        protected double FindClosestParameter(XYZ point)
        {
            double start = IsBound ? StartParameter : -1.0e4;
            double end = IsBound ? EndParameter : 1.0e4;
            const int samples = 200;
            double best = start;
            double bestDistance = double.MaxValue;
            for (int i = 0; i <= samples; i++)
            {
                double t = start + (end - start) * i / samples;
                double d = PointAt(t).DistanceTo(point);
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = t;
                }
            }

            double step = (end - start) / samples;
            for (int iteration = 0; iteration < 60; iteration++)
            {
                double lo = Math.Max(start, best - step);
                double hi = Math.Min(end, best + step);
                double m1 = lo + (hi - lo) / 3;
                double m2 = hi - (hi - lo) / 3;
                if (PointAt(m1).DistanceTo(point) < PointAt(m2).DistanceTo(point))
                    best = (lo + m2) / 2;
                else
                    best = (m1 + hi) / 2;
                step = (hi - lo) / 2;
            }

            return best;
        }
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UV, a 2D point or vector in surface parameters.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV()
        {
        }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }

        public double V { get; }

        public double this[int index] => index == 0 ? U : index == 1 ? V : throw new ArgumentOutOfRangeException(nameof(index));

        public static UV Zero => new UV(0, 0);

        public static UV operator +(UV a, UV b) => a.Add(b);

        public static UV operator -(UV a, UV b) => a.Subtract(b);

        public static UV operator -(UV a) => a.Negate();

        public static UV operator *(UV a, double value) => a.Multiply(value);

        public static UV operator *(double value, UV a) => a.Multiply(value);

        public static UV operator /(UV a, double value) => a.Divide(value);

        public UV Add(UV source) => new UV(U + source.U, V + source.V);

        public UV Subtract(UV source) => new UV(U - source.U, V - source.V);

        public UV Negate() => new UV(-U, -V);

        public UV Multiply(double value) => new UV(U * value, V * value);

        public UV Divide(double value) => new UV(U / value, V / value);

        public double DotProduct(UV source) => U * source.U + V * source.V;

        public double CrossProduct(UV source) => U * source.V - V * source.U;

        public double GetLength() => Math.Sqrt(U * U + V * V);

        public UV Normalize()
        {
            double length = GetLength();
            return length < XYZ.Tolerance ? new UV(0, 0) : new UV(U / length, V / length);
        }

        public bool IsZeroLength() => GetLength() < XYZ.Tolerance;

        public bool IsUnitLength() => Math.Abs(GetLength() - 1.0) < XYZ.Tolerance;

        public double DistanceTo(UV source) => Subtract(source).GetLength();

        public bool IsAlmostEqualTo(UV source) => IsAlmostEqualTo(source, XYZ.Tolerance);

        /// <summary>
        /// A null source gives false here, where the host throws ArgumentNullException.
        /// </summary>
        public bool IsAlmostEqualTo(UV source, double tolerance) =>
            source != null && Math.Abs(U - source.U) <= tolerance && Math.Abs(V - source.V) <= tolerance;

        public double AngleTo(UV source)
        {
            double angle = Math.Atan2(CrossProduct(source), DotProduct(source));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F9}, {1:F9})", U, V);
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.XYZ, a point or vector in model space (feet).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public const double Tolerance = 1.0e-9;

        public XYZ()
        {
        }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public double this[int index] => index switch
        {
            0 => X,
            1 => Y,
            2 => Z,
            _ => throw new ArgumentOutOfRangeException(nameof(index)),
        };

        public static XYZ Zero => new XYZ(0, 0, 0);

        public static XYZ BasisX => new XYZ(1, 0, 0);

        public static XYZ BasisY => new XYZ(0, 1, 0);

        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public static XYZ operator +(XYZ a, XYZ b) => a.Add(b);

        public static XYZ operator -(XYZ a, XYZ b) => a.Subtract(b);

        public static XYZ operator -(XYZ a) => a.Negate();

        public static XYZ operator *(XYZ a, double value) => a.Multiply(value);

        public static XYZ operator *(double value, XYZ a) => a.Multiply(value);

        public static XYZ operator /(XYZ a, double value) => a.Divide(value);

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);

        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);

        public XYZ Negate() => new XYZ(-X, -Y, -Z);

        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);

        /// <summary>
        /// A divisor of exactly zero throws System.ArgumentException here, which a catch of the
        /// Revit API's own Autodesk.Revit.Exceptions.ArgumentException will not take.
        /// </summary>
        public XYZ Divide(double value)
        {
            if (Math.Abs(value) < double.Epsilon)
                throw new ArgumentException("Division by zero.", nameof(value));
            return new XYZ(X / value, Y / value, Z / value);
        }

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public XYZ Normalize()
        {
            double length = GetLength();
            return length < Tolerance ? new XYZ(0, 0, 0) : new XYZ(X / length, Y / length, Z / length);
        }

        public bool IsUnitLength() => Math.Abs(GetLength() - 1.0) < Tolerance;

        public bool IsZeroLength() => GetLength() < Tolerance;

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, Tolerance);

        /// <summary>
        /// A null source gives false in this stub, unlike Revit, which throws ArgumentNullException
        /// for a null argument.
        /// </summary>
        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            source != null && Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        public double AngleTo(XYZ source)
        {
            double lengths = GetLength() * source.GetLength();
            if (lengths < Tolerance)
                return 0;
            double cos = Math.Max(-1.0, Math.Min(1.0, DotProduct(source) / lengths));
            return Math.Acos(cos);
        }

        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);
    }
}

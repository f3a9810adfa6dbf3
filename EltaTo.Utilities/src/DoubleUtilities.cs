using System;
using System.Linq;

namespace EltaTo.Utilities
{
    /// <summary>
    /// Comparisons of doubles within a tolerance.
    /// </summary>
    public static class DoubleUtilities
    {
        /// <summary>
        /// Default tolerance of the comparisons.
        /// </summary>
        public const double Tolerance = 1e-6;

        public static bool IsDoublesEqual(this double a, double b, double tolerance = Tolerance)
        {
            return Math.Abs(a - b) <= tolerance;
        }

        /// <summary>
        /// Of the two values the one nearer to the target; the first on a tie.
        /// </summary>
        public static double PickNearest(double first, double second, double target)
        {
            return Math.Abs(second - target) < Math.Abs(first - target) ? second : first;
        }

        /// <summary>
        /// A number that can be used: neither NaN nor infinite.
        /// </summary>
        public static bool IsValid(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// True for an angle (radians) of no turn: 0 or a full turn, within the tolerance.
        /// </summary>
        public static bool Is0Or360Angle(this double angle)
        {
            return IsDoublesEqual(angle, 0) || IsDoublesEqual(angle, 2 * Math.PI);
        }

        /// <summary>
        /// True for an angle (radians) of a quarter or three quarters of a turn, within the tolerance.
        /// </summary>
        public static bool Is90Or270Angle(this double angle)
        {
            return IsDoublesEqual(angle, Math.PI / 2) || IsDoublesEqual(angle, 3 * Math.PI / 2);
        }

        /// <summary>
        /// The cosine of the angle, or 1 where the cosine is zero, so a length divided by it to
        /// follow a slope stays as it is at a right angle instead of dividing by zero.
        /// </summary>
        public static double SafeCos(double angle)
        {
            double cos = Math.Cos(angle);
            return Math.Abs(cos) < Tolerance ? 1 : cos;
        }

        /// <summary>
        /// a is more than b by more than the tolerance.
        /// </summary>
        public static bool IsMoreAndNotEqual(this double a, double b, double tolerance = Tolerance)
        {
            return a - b > tolerance;
        }

        /// <summary>
        /// The part as a share of the whole (0.25 for a quarter); 0 for a zero whole.
        /// </summary>
        public static double GetAsPercentage(double part, double whole)
        {
            return Math.Abs(whole) <= Tolerance ? 0 : part / whole;
        }

        public static bool IsDoubleEqual(this double a, double b, double tolerance = Tolerance)
        {
            return IsDoublesEqual(a, b, tolerance);
        }

        /// <summary>
        /// a is more than b or equal to it within the tolerance.
        /// </summary>
        public static bool IsMoreOrEqual(this double a, double b, double tolerance = Tolerance)
        {
            return a > b || IsDoublesEqual(a, b, tolerance);
        }

        /// <summary>
        /// The two angles (radians) point along the same line: they differ by 0 or 180 degrees
        /// (or a whole turn more).
        /// </summary>
        public static bool IsAngleDifference0Or180(this double a, double b, double tolerance = Tolerance)
        {
            double difference = Math.Abs(a - b) % Math.PI;
            return difference <= tolerance || Math.PI - difference <= tolerance;
        }

        /// <summary>
        /// a is zero within the tolerance.
        /// </summary>
        public static bool IsZero(this double a, double tolerance = Tolerance)
        {
            return IsDoublesEqual(a, 0, tolerance);
        }

        /// <summary>
        /// a is more than zero and not zero within the tolerance.
        /// </summary>
        public static bool IsMoreThenZero(this double a, double tolerance = Tolerance)
        {
            return a > 0 && !IsZero(a, tolerance);
        }

        /// <summary>
        /// a is less than b or equal to it within the tolerance.
        /// </summary>
        public static bool IsLessOrEqual(this double a, double b, double tolerance = Tolerance)
        {
            return a < b || IsDoublesEqual(a, b, tolerance);
        }

        /// <summary>
        /// a is less than b and not equal to it within the tolerance.
        /// </summary>
        public static bool IsLessAndNotEqual(this double a, double b, double tolerance = Tolerance)
        {
            return a < b && !IsDoublesEqual(a, b, tolerance);
        }

        /// <summary>
        /// value lies between the two bounds (in either order), the bounds included within the
        /// tolerance.
        /// </summary>
        public static bool IsBetween(this double value, double bound1, double bound2, double tolerance = Tolerance)
        {
            return value.IsMoreOrEqual(Math.Min(bound1, bound2), tolerance) &&
                   value.IsLessOrEqual(Math.Max(bound1, bound2), tolerance);
        }

        /// <summary>
        /// As IsMoreOrEqual; a missing value to compare with gives false.
        /// </summary>
        public static bool IsMoreOrEqual(this double a, double? b, double tolerance = Tolerance)
        {
            return b.HasValue && a.IsMoreOrEqual(b.Value, tolerance);
        }

        /// <summary>
        /// As IsLessAndNotEqual; a missing value to compare with gives false.
        /// </summary>
        public static bool IsLessAndNotEqual(this double a, double? b, double tolerance = Tolerance)
        {
            return b.HasValue && a.IsLessAndNotEqual(b.Value, tolerance);
        }

        public static bool IsNaN(double value)
        {
            return double.IsNaN(value);
        }

        public static double GetMin(params double[] values)
        {
            return values.Min();
        }

        public static double GetMax(params double[] values)
        {
            return values.Max();
        }

        /// <summary>
        /// The value rounded to the number of decimal digits.
        /// </summary>
        public static double RoundOff(this double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>
        /// Tangent of the angle; 0 where it has none (the cosine is 0).
        /// </summary>
        public static double SafeTan(this double angle)
        {
            double cos = Math.Cos(angle);
            return Math.Abs(cos) < Tolerance ? 0 : Math.Sin(angle) / cos;
        }

        /// <summary>
        /// The value rounded to the digits of the default tolerance, so that noise below it (a
        /// converted length such as 12.499999999 mm) is dropped.
        /// </summary>
        public static double RoundTruncate(this double value)
        {
            return Math.Round(value, 6);
        }
    }
}

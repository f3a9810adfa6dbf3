// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UnitFormatUtils, writes a value in internal units as the
// text the user sees, by the format options the units hold for its spec (unit, accuracy, rounding). Feet and
// fractional inches read like 5' - 3 1/2"; other units are numbers with as many decimals as the accuracy has.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public static class UnitFormatUtils
    {
        /// <summary>
        /// forEditing is ignored in this stub, whereas Revit uses it to tell text meant for editing
        /// in a field from text meant only for display.
        /// </summary>
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing)
        {
            FormatOptions options = units.GetFormatOptions(specTypeId);
            ForgeTypeId unitTypeId = options.GetUnitTypeId();
            double accuracy = options.Accuracy > 0 ? options.Accuracy : 1.0;

            if (unitTypeId == UnitTypeId.FeetFractionalInches)
            {
                double feetValue = Round(Math.Abs(value), accuracy, options.RoundingMethod);
                int feet = (int)Math.Floor(feetValue + 1e-9);
                double inches = (feetValue - feet) * 12.0;
                string sign = value < 0 && feetValue > 0 ? "-" : string.Empty;
                return $"{sign}{feet}' - {InchesText(inches, accuracy * 12.0)}\"";
            }

            double shown = Round(UnitUtils.ConvertFromInternalUnits(value, unitTypeId), accuracy, options.RoundingMethod);
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(accuracy) - 1e-9));
            // The decimal mark here comes from the current culture, not from the decimal symbol
            // and digit grouping that Revit takes from the Units object.
            return shown.ToString("F" + decimals, CultureInfo.CurrentCulture);
        }

        private static double Round(double value, double accuracy, RoundingMethod roundingMethod)
        {
            double steps = value / accuracy;
            switch (roundingMethod)
            {
                case RoundingMethod.Up:
                    steps = Math.Ceiling(steps - 1e-9);
                    break;
                case RoundingMethod.Down:
                    steps = Math.Floor(steps + 1e-9);
                    break;
                default:
                    steps = Math.Round(steps, MidpointRounding.AwayFromZero);
                    break;
            }

            return steps * accuracy;
        }

        private static string InchesText(double inches, double inchAccuracy)
        {
            int whole = (int)Math.Floor(inches + 1e-6);
            int denominator = Math.Max(1, (int)Math.Round(1.0 / Math.Min(1.0, inchAccuracy)));
            int numerator = (int)Math.Round((inches - whole) * denominator);
            if (numerator == denominator)
            {
                whole++;
                numerator = 0;
            }

            if (numerator == 0)
                return whole.ToString(CultureInfo.InvariantCulture);

            int divisor = Gcd(numerator, denominator);
            string fraction = $"{numerator / divisor}/{denominator / divisor}";
            return whole == 0 ? fraction : $"{whole} {fraction}";
        }

        private static int Gcd(int a, int b) => b == 0 ? a : Gcd(b, a % b);
    }
}

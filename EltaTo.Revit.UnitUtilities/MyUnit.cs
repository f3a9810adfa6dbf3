using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.UnitUtilities
{
    /// <summary>
    /// Lengths between the host's internal unit (feet) and the text the user sees in the
    /// document's length display unit.
    /// </summary>
    public static class MyUnit
    {
        /// <summary>
        /// Millimetres in one foot.
        /// </summary>
        public const double MillimetersInFoot = 304.8;

        /// <summary>
        /// An angle in degrees in the internal unit (radians): 90 gives about 1.5708.
        /// </summary>
        public static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180d;
        }

        public static double MillimetersToFeet(double millimeters)
        {
            return millimeters / MillimetersInFoot;
        }

        /// <summary>
        /// A length in millimetres in the internal unit (feet).
        /// </summary>
        public static double ConvertToInternalUnitsMillimeters(double millimeters)
        {
            return MillimetersToFeet(millimeters);
        }

        /// <summary>
        /// A length in the internal unit (feet) in millimetres.
        /// </summary>
        public static double ConvertFromInternalUnitsToMillimeters(double feet)
        {
            return feet * MillimetersInFoot;
        }

        /// <summary>
        /// A length in the internal unit (feet) in inches.
        /// </summary>
        public static double ConvertFromInternalUnitsToDecimalInches(double feet)
        {
            return feet * 12d;
        }

        /// <summary>
        /// A length in millimetres in a metric document, else in inches; when rounded, to two
        /// places, or to whole units when asked.
        /// </summary>
        public static double ConvertToLengthToMillimetersOrDecimalInchesFromApiWithRounding(double apiValue, Document doc, bool withRounding, bool roundToWholeUnits)
        {
            double value = doc.DisplayUnitSystem == DisplayUnit.METRIC
                ? ConvertFromInternalUnitsToMillimeters(apiValue)
                : ConvertFromInternalUnitsToDecimalInches(apiValue);
            return withRounding ? Math.Round(value, roundToWholeUnits ? 0 : 2, MidpointRounding.AwayFromZero) : value;
        }

        /// <summary>
        /// An angle in radians in the document's angle display unit, rounded to its display
        /// accuracy.
        /// </summary>
        public static double ConvertAngleFromApiWithRounding(double apiValue, Document doc)
        {
            var format = doc.GetUnits().GetFormatOptions(SpecTypeId.Angle);
            var value = UnitUtils.ConvertFromInternalUnits(apiValue, format.GetUnitTypeId());
            return format.Accuracy > 0 ? Math.Round(value / format.Accuracy) * format.Accuracy : value;
        }

        private static FormatOptions LengthFormat(Document doc)
        {
            return doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
        }

        /// <summary>
        /// The length in the document's display unit as text; rounded to the display accuracy of
        /// the document unless roundToDisplayAccuracy is false.
        /// </summary>
        public static string ConvertLengthFromApiToVisibleStringValue(double apiValue, Document doc, bool roundToDisplayAccuracy = true)
        {
            var format = LengthFormat(doc);
            var value = UnitUtils.ConvertFromInternalUnits(apiValue, format.GetUnitTypeId());
            if (roundToDisplayAccuracy && format.Accuracy > 0)
            {
                value = Math.Round(value / format.Accuracy) * format.Accuracy;
            }

            return value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The length typed in the document's display unit, in feet; text that is no number throws.
        /// </summary>
        public static double ConvertLengthToApiFromVisibleStringValue(string visibleValue, Document doc)
        {
            var value = double.Parse(visibleValue, NumberStyles.Float, CultureInfo.CurrentCulture);
            return UnitUtils.ConvertToInternalUnits(value, LengthFormat(doc).GetUnitTypeId());
        }

        /// <summary>
        /// The length typed either as feet and inches (2' 6") or, with a document, as a number in
        /// its display unit, in feet. Does not throw: success tells whether the text was read, and
        /// unreadable text gives 0.
        /// </summary>
        public static double ConvertLengthToApiFromVisibleStringValue(string visibleValue, Document doc, ref bool success)
        {
            var text = (visibleValue ?? string.Empty).Trim();
            var match = Regex.Match(text, @"^-?\s*(?:(\d+(?:\.\d+)?)\s*')?\s*-?\s*(?:(\d+(?:\.\d+)?)\s*"")?$");
            if (match.Success && (match.Groups[1].Success || match.Groups[2].Success))
            {
                double feet = match.Groups[1].Success ? double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
                double inches = match.Groups[2].Success ? double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) / 12 : 0;
                success = true;
                return text.StartsWith("-") ? -(feet + inches) : feet + inches;
            }

            if (doc != null && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
            {
                success = true;
                return UnitUtils.ConvertToInternalUnits(value, LengthFormat(doc).GetUnitTypeId());
            }

            success = false;
            return 0;
        }

        /// <summary>
        /// A value in internal units as the document shows values of the spec (length, angle, ...):
        /// in its display unit, rounded to its display accuracy.
        /// </summary>
        public static string ConvertFromApiToVisibleStringValue(double apiValue, Document doc, ForgeTypeId specTypeId)
        {
            var format = doc.GetUnits().GetFormatOptions(specTypeId);
            var value = UnitUtils.ConvertFromInternalUnits(apiValue, format.GetUnitTypeId());
            if (format.Accuracy > 0)
            {
                value = Math.Round(value / format.Accuracy) * format.Accuracy;
            }

            return value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// An area in square feet as the document shows areas: in its area display unit, rounded
        /// to its display accuracy.
        /// </summary>
        public static string ConvertAreaFromApiToVisibleStringValue(double apiValue, Document doc)
        {
            return ConvertFromApiToVisibleStringValue(apiValue, doc, SpecTypeId.Area);
        }

        /// <summary>
        /// The angle typed in the document's angle display unit (a trailing degree sign allowed),
        /// in radians. Does not throw: success tells whether the text was read, and unreadable
        /// text gives 0.
        /// </summary>
        public static double ConvertAngleToApiFromVisibleStringValue(string visibleValue, Document doc, ref bool success)
        {
            var text = (visibleValue ?? string.Empty).Trim().TrimEnd('\u00B0').Trim();
            if (doc != null && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
            {
                success = true;
                return UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Angle).GetUnitTypeId());
            }

            success = false;
            return 0;
        }

        /// <summary>
        /// True for the data type of a family type parameter (a category of family types).
        /// </summary>
        public static bool IsFamilyTypeForgeId(ForgeTypeId dataType)
        {
            return dataType != null && dataType.TypeId != null && dataType.TypeId.StartsWith("autodesk.revit.category.family", StringComparison.Ordinal);
        }

        /// <summary>
        /// True for the identifier of a spec (a kind of value with units, such as length), so a
        /// value can be set in it; false for no identifier or one of anything else.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId unitType)
        {
            return unitType != null && !unitType.Empty() && unitType.TypeId.StartsWith("autodesk.spec", StringComparison.Ordinal);
        }
    }
}

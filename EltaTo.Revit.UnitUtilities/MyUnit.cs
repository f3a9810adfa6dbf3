using System;
using System.Globalization;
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

        public static double MillimetersToFeet(double millimeters)
        {
            return millimeters / MillimetersInFoot;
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
        /// True for the data type of a family type parameter (a category of family types).
        /// </summary>
        public static bool IsFamilyTypeForgeId(ForgeTypeId dataType)
        {
            return dataType != null && dataType.TypeId != null && dataType.TypeId.StartsWith("autodesk.revit.category.family", StringComparison.Ordinal);
        }
    }
}

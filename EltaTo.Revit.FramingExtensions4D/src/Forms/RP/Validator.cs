using System.Globalization;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// Checks of the value typed into a rule: the message to show, or null when it is accepted.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// A length in the document's units.
        /// </summary>
        public static string? ValidateDouble(Document? doc, RuleParameterExtended rp)
        {
            return IsLength(doc, rp, out _) ? null : Localization.GetString("messageEnterNumericValue");
        }

        /// <summary>
        /// A length in the document's units that is not negative.
        /// </summary>
        public static string? ValidateDoubleValuePossitive(Document? doc, RuleParameterExtended rp)
        {
            if (!IsLength(doc, rp, out var value))
                return Localization.GetString("messageEnterNumericValue");
            return value < 0 ? Localization.GetString("messageEnterPossitiveNumericValue") : null;
        }

        /// <summary>
        /// An angle in degrees, with or without the degree sign.
        /// </summary>
        public static string? ValidateAngle(Document? doc, RuleParameterExtended rp)
        {
            var text = (rp.ValueString ?? "").Replace("°", "").Trim();
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _) ||
                   double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                ? null
                : Localization.GetString("messageEnterNumericValue");
        }

        private static bool IsLength(Document? doc, RuleParameterExtended rp, out double value)
        {
            bool success = false;
            value = MyUnit.ConvertLengthToApiFromVisibleStringValue(rp.ValueString, doc, ref success);
            return success;
        }
    }
}

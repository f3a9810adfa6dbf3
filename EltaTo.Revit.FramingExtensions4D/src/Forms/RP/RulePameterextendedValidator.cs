using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// Reads the length typed into a rule for checking: the value, with the message to show when it
    /// is not a number (NaN is then returned) or is negative.
    /// </summary>
    public static class RulePameterextendedValidator
    {
        public static double ValidateDouble(RuleParameterExtended rp, Document doc, out string msg)
        {
            msg = null;
            bool success = false;
            var value = MyUnit.ConvertLengthToApiFromVisibleStringValue(rp.ValueString, doc, ref success);
            if (!success)
            {
                msg = Localization.GetString("messageEnterNumericValue");
                return double.NaN;
            }

            if (value < 0)
            {
                msg = Localization.GetString("messageEnterPossitiveNumericValue");
            }

            return value;
        }
    }
}

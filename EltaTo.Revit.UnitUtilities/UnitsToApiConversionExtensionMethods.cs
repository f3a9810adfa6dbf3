using Autodesk.Revit.DB;

namespace EltaTo.Revit.UnitUtilities
{
    /// <summary>
    /// Values in display units turned into the host's internal units (feet).
    /// </summary>
    public static class UnitsToApiConversionExtensionMethods
    {
        /// <summary>
        /// Millimetres to feet: 304.8 gives 1.
        /// </summary>
        public static double DUT_MILLIMETERS_ToApi(this double value)
        {
            return value / MyUnit.MillimetersInFoot;
        }

        /// <summary>
        /// A length in the length unit the document shows turned into feet.
        /// </summary>
        public static double Document_Length_DUT_ToApi(this double value, Document document)
        {
            return UnitUtils.ConvertToInternalUnits(value, document.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());
        }

        /// <summary>
        /// An angle in the angle unit the document shows turned into radians.
        /// </summary>
        public static double Document_Angle_DUT_ToApi(this double value, Document document)
        {
            return UnitUtils.ConvertToInternalUnits(value, document.GetUnits().GetFormatOptions(SpecTypeId.Angle).GetUnitTypeId());
        }

        /// <summary>
        /// Inches to feet: 12 gives 1.
        /// </summary>
        public static double DUT_DECIMAL_INCHES_ToApi(this double value)
        {
            return value / 12;
        }
    }
}

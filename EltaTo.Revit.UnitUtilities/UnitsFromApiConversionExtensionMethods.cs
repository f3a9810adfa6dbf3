using Autodesk.Revit.DB;

namespace EltaTo.Revit.UnitUtilities
{
    /// <summary>
    /// Values in the host's internal units (feet) turned into display units.
    /// </summary>
    public static class UnitsFromApiConversionExtensionMethods
    {
        /// <summary>
        /// Feet to millimetres: 1 gives 304.8.
        /// </summary>
        public static double DUT_MILLIMETERS_FromApi(this double value)
        {
            return value * MyUnit.MillimetersInFoot;
        }

        /// <summary>
        /// A length in feet turned into the length unit the document shows.
        /// </summary>
        public static double Document_Length_DUT_FromApi(this double value, Document document)
        {
            return UnitUtils.ConvertFromInternalUnits(value, document.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());
        }

        /// <summary>
        /// Feet to inches: 1 gives 12.
        /// </summary>
        public static double DUT_DECIMAL_INCHES_FromApi(this double value)
        {
            return value * 12;
        }
    }
}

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
        /// Inches to feet: 12 gives 1.
        /// </summary>
        public static double DUT_DECIMAL_INCHES_ToApi(this double value)
        {
            return value / 12;
        }
    }
}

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
    }
}

namespace EltaTo.Revit.UnitUtilities
{
    /// <summary>
    /// Conversions between the host's internal length unit (feet) and the units shown to users.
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
    }
}

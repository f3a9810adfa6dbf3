using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The slopes of the cuts at a framing member's top and bottom, kept in its parameters.
    /// </summary>
    public static class FramingSlopeParameterExtensions
    {
        public static bool SetTopSlope(this FamilyInstance beam, double slope)
        {
            return FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_TOP, slope);
        }

        public static bool SetBottomSlope(this FamilyInstance beam, double slope)
        {
            return FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_BOTTOM, slope);
        }

        /// <summary>
        /// The slope of the start's cut by the member it meets, in the plane of the member's
        /// width.
        /// </summary>
        public static bool SetStartSlopeCuttingElementInBPlane(this FamilyInstance beam, double slope)
        {
            return FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START_ON_Z_PLANE, slope);
        }

        public static bool SetEndSlopeCuttingElementInBPlane(this FamilyInstance beam, double slope)
        {
            return FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END_ON_Z_PLANE, slope);
        }
    }
}

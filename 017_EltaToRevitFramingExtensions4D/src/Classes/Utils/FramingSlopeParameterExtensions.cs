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
    }
}

using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>
    /// Whether a member's start or end is extended past the member it meets, kept in the member's
    /// own parameters, which its length formulas read.
    /// </summary>
    public static class BeamEndExtendService
    {
        public static void SetStartExtended(Element element, bool isExtended)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.ExtendStart, isExtended);
        }

        public static void SetEndExtended(Element element, bool isExtended)
        {
            FramingParameterUtils.SetParameterValue(element, GLOBAL_PARAMETERS.ExtendEnd, isExtended);
        }
    }
}

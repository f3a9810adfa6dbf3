using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RipCuts
{
    /// <summary>
    /// Longitudinal rip cut made by a rip cut detail (BTL).
    /// </summary>
    public static class LongitudinalRipCutBtlParser
    {
        public const string CommandName = "longitudinal rip cut";

        /// <summary>
        /// True for a detail whose CNC command is "longitudinal rip cut".
        /// </summary>
        public static bool IsLongitudinalRipCutElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

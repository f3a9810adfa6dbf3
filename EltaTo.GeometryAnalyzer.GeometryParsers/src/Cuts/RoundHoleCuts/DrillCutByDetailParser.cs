using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts
{
    /// <summary>
    /// Drill hole made by a drill detail.
    /// </summary>
    public static class DrillCutByDetailParser
    {
        public const string CommandName = "drill";

        /// <summary>
        /// True for a detail whose CNC command is "drill".
        /// </summary>
        public static bool IsDrillElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts
{
    /// <summary>
    /// Arc cut made by an arc cut detail.
    /// </summary>
    public static class ArcCutByDetailParser
    {
        public const string CommandName = "arc cut";

        /// <summary>
        /// True for a detail whose CNC command is "arc cut".
        /// </summary>
        public static bool IsArcCutByDetail(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

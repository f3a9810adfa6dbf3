using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts
{
    /// <summary>
    /// Housing made by a housing detail.
    /// </summary>
    public static class HousingCutByDetailParser
    {
        public const string CommandName = "housing";

        /// <summary>
        /// True for a detail whose CNC command is "housing".
        /// </summary>
        public static bool IsHousingElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

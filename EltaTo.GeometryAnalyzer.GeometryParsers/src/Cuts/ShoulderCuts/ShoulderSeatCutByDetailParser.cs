using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ShoulderCuts
{
    /// <summary>
    /// Shoulder lap made by a shoulder lap detail.
    /// </summary>
    public static class ShoulderSeatCutByDetailParser
    {
        public const string CommandName = "shoulder lap";

        /// <summary>
        /// True for a detail whose CNC command is "shoulder lap".
        /// </summary>
        public static bool IsShoulderLapElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

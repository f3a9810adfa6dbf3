using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SeatCuts
{
    /// <summary>
    /// Lap (seat) made by a lap detail.
    /// </summary>
    public static class SeatCutByDetailParser
    {
        public const string CommandName = "lap";

        /// <summary>
        /// True for a detail whose CNC command is "lap".
        /// </summary>
        public static bool IsLapElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

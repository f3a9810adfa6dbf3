using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts
{
    /// <summary>
    /// Mortise shoulder made by a mortise shoulder detail.
    /// </summary>
    public static class MortiseShoulderCutByDetailParser
    {
        public const string CommandName = "mortise shoulder";

        /// <summary>
        /// True for a detail whose CNC command is "mortise shoulder".
        /// </summary>
        public static bool IsMortiseShoulderElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

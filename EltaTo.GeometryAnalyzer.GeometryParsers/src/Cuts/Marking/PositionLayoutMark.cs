using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking
{
    /// <summary>
    /// Layout mark that a position mark detail puts on a beam.
    /// </summary>
    public static class PositionLayoutMark
    {
        public const string CommandName = "position layout mark";

        /// <summary>
        /// True for a detail whose CNC command is "position layout mark".
        /// </summary>
        public static bool CanConstruct(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

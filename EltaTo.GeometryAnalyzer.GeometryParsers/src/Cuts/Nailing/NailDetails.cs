using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing
{
    /// <summary>
    /// Nails put into a beam, gathered into one nailing line.
    /// </summary>
    public static class NailDetails
    {
        public const string CommandName = "nail";

        /// <summary>
        /// True for a detail whose CNC command is "nail".
        /// </summary>
        public static bool IsNail(this FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

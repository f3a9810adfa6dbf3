using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    /// <summary>
    /// Rounded tenon mortise made by a mortise detail.
    /// </summary>
    public static class MortiseByMortiseDetailCutParser
    {
        public const string CommandName = "mortise";

        /// <summary>
        /// True for a detail whose CNC command is "mortise".
        /// </summary>
        public static bool IsMortiseElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

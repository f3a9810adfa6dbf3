using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    /// <summary>
    /// Dovetail mortise made by a dovetail mortise detail.
    /// </summary>
    public static class DovtailMortiseByDetailCutParser
    {
        public const string CommandName = "dovetail mortise";

        /// <summary>
        /// True for a detail whose CNC command is "dovetail mortise".
        /// </summary>
        public static bool IsDovtailMortiseElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

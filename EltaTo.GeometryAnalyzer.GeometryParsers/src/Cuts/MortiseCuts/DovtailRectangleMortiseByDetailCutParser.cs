using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    /// <summary>
    /// Dovetail rectangle mortise (or, at a beam end, the tenon) made by its detail.
    /// </summary>
    public static class DovtailRectangleMortiseByDetailCutParser
    {
        public const string CommandName = "dovetail rectangle mortise";

        /// <summary>
        /// True for a detail whose CNC command is "dovetail rectangle mortise".
        /// </summary>
        public static bool IsDovtailRectangleMortiseElement(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts
{
    /// <summary>
    /// Slot made by a slot detail.
    /// </summary>
    public static class SlotCutParserByDetail
    {
        public const string CommandName = "slot";

        /// <summary>
        /// True for a detail whose CNC command is "slot".
        /// </summary>
        public static bool IsSlotCutElement(Element e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }
    }
}

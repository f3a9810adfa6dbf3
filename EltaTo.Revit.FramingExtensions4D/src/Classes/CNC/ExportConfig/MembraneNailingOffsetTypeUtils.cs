/*
 * Gives each membrane nailing offset type a short position label: "1" for the top edge, "2" for
 * the vertical edge and a dash for any other value. MembraneNailingConfigItem reads it for
 * display.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public static class MembraneNailingOffsetTypeUtils
    {
        public static string GetPossition(this MembraneNailingOffsetType offsetType)
        {
            switch (offsetType)
            {

                case MembraneNailingOffsetType.FromTopEdge_Nr1:
                    return "1";
                case MembraneNailingOffsetType.VerticalEdge_Nr2:
                    return "2";
                default:
                    return "-";
            }
        }
    }
}

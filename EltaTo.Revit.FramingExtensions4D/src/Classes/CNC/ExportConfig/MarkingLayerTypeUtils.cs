/*
 * Extension methods turn each MarkingLayerType value into display text. GetCaption looks up a
 * localized caption through FramingLocalizationUtils, passing an English fallback, and
 * GetPossition returns the layer's number as a string. Both methods fall back to fixed text for
 * any other value.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public static class MarkingLayerTypeUtils
    {
        public static string GetCaption(this MarkingLayerType offsetType)
        {
            switch (offsetType)
            {
                case MarkingLayerType.VerticalNailers_Nr1:
                    return FramingLocalizationUtils.GetString("globalCaptionCncVerticalNailers_Nr1", "Vertical Nailers");
                case MarkingLayerType.HorizontalNailers_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncHorizontalNailers_Nr2", "Horizontal Nailers");
                // Any other value, including an integer cast to the enum, gets this fixed
                // placeholder and no localization lookup.
                default:
                    return "--No Translation--";
            }
        }

        public static string GetPossition(this MarkingLayerType offsetType)
        {
            switch (offsetType)
            {
                case MarkingLayerType.VerticalNailers_Nr1:
                    return "1";
                case MarkingLayerType.HorizontalNailers_Nr2:
                    return "2";
                // Unlisted values show a dash, the same as
                // MembraneNailingOffsetTypeUtils.GetPossition.
                default:
                    return "-";
            }
        }
    }
}

/*
 * Makes the localized caption of a bridging cut type for a given sub type. The caption fills the
 * bridging element and the crossed elements into a format that says who cuts whom.
 */
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Captions of the cut types in the settings, naming the bridging element and the elements it
    /// crosses as they are in the setting the caption is for (a nogging and the studs, a plate
    /// block and the studs, a brace and the studs or noggings, ...).
    /// </summary>
    public static class BridgingCutTypeUtils
    {
        public static string GetCutTypeCaption(this BridgingCutType cutType, BridgingCutTypeSubTypes subType)
        {
            // The names are worked out even for the no-cut case, which does not use them.
            GetElementNames(subType, out var bridging, out var others);
            switch (cutType)
            {
                case BridgingCutType.BridgingElementCutsOtherElements:
                    // Bridging name first. With PlateWithStuds the fallback format gives "Plate
                    // cuts studs".
                    return string.Format(Localization.GetString("enumBridgingCutTypeCuts", "{0} cuts {1}"), bridging, others);
                case BridgingCutType.OtherElementsCutsBridgingElement:
                    // The fallback format puts the crossed elements first, so PlateWithStuds gives
                    // "studs cut Plate"; a localized format may reorder the placeholders.
                    return string.Format(Localization.GetString("enumBridgingCutTypeCutBy", "{1} cut {0}"), bridging, others);
                default:
                    // Any other cut type gives a caption without element names.
                    return Localization.GetString("enumBridgingCutTypeNoCut", "No cut");
            }
        }

        private static void GetElementNames(BridgingCutTypeSubTypes subType, out string bridging, out string others)
        {
            switch (subType)
            {
                case BridgingCutTypeSubTypes.PlateWithStuds:
                    bridging = Localization.GetString("globalCaptionPlate", "Plate");
                    others = Localization.GetString("globalCaptionStuds", "studs");
                    break;
                case BridgingCutTypeSubTypes.BracingVertical:
                    bridging = Localization.GetString("globalCaptionBrace", "Brace");
                    others = Localization.GetString("globalCaptionStuds", "studs");
                    break;
                case BridgingCutTypeSubTypes.BracingNogging:
                    bridging = Localization.GetString("globalCaptionBrace", "Brace");
                    others = Localization.GetString("globalCaptionNoggings", "noggings");
                    break;
                case BridgingCutTypeSubTypes.OpeningElements:
                    bridging = Localization.GetString("globalCaptionOpeningElement", "Opening element");
                    others = Localization.GetString("globalCaptionStuds", "studs");
                    break;
                // Both vertical nogging sub types share the same names.
                case BridgingCutTypeSubTypes.VerticalNogging:
                case BridgingCutTypeSubTypes.VerticalFreeNogging:
                    bridging = Localization.GetString("globalCaptionVerticalNogging", "Vertical nogging");
                    others = Localization.GetString("globalCaptionHorizontalElements", "horizontal elements");
                    break;
                // Every sub type not listed above, plain noggings included, is captioned as a
                // nogging crossing studs.
                default:
                    bridging = Localization.GetString("globalCaptionNogging", "Nogging");
                    others = Localization.GetString("globalCaptionStuds", "studs");
                    break;
            }
        }
    }
}

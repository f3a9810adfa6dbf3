/*
 * Turns a SheetingTrimmingType value into the two pieces of text a settings view shows for it: a
 * localized caption and a short position number. Both are extension methods that switch over the
 * same six values. Any other value falls to a fixed placeholder instead of being looked up.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public static class SheetingTrimmingTypeUtils
{
    /// <summary>
    /// Each arm passes a resource key and an English default text to
    /// FramingLocalizationUtils.GetString; a value outside the six gets "--No Translation--"
    /// without any lookup.
    /// </summary>
    public static string GetCaption(this SheetingTrimmingType offsetType)
    {
        return offsetType switch
        {
            SheetingTrimmingType.OpeningEdges_Nr1 =>
                FramingLocalizationUtils.GetString("globalCaptionCncOpeningEdges_Nr1", "Sheathing Interior Opening Edges"),
            SheetingTrimmingType.SheetingEnds_Nr2 =>
                FramingLocalizationUtils.GetString("globalCaptionCncSheetingEnds_Nr2", "Sheathing End Edges"),
            SheetingTrimmingType.SheetingSides_Nr3 =>
                FramingLocalizationUtils.GetString("globalCaptionCncSheetingSides_Nr3", "Sheathing Side Edges"),
            SheetingTrimmingType.SheetingHoles_Nr4 =>
                FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr4", "Holes"),
            SheetingTrimmingType.SheetingHoles_Nr5 =>
                FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr5", "Sheathing Side Opening Edges"),
            SheetingTrimmingType.InternalSheatingEdges_Nr6 =>
                FramingLocalizationUtils.GetString("globalCaptionCncInternalSheatingEdges_Nr6", "Internal Sheathing Edges"),
            _ => "--No Translation--"
        };
    }
    /// <summary>
    /// The digit mirrors the number suffix in the value name, so SheetingHoles_Nr5 gives "5";
    /// unmatched values give "-".
    /// </summary>
    public static string GetPossition(this SheetingTrimmingType offsetType)
    {
        return offsetType switch
        {
            SheetingTrimmingType.OpeningEdges_Nr1 =>
                "1",
            SheetingTrimmingType.SheetingEnds_Nr2 =>
                "2",
            SheetingTrimmingType.SheetingSides_Nr3 =>
                "3",
            SheetingTrimmingType.SheetingHoles_Nr4 =>
                "4",
            SheetingTrimmingType.SheetingHoles_Nr5 =>
                "5",
            SheetingTrimmingType.InternalSheatingEdges_Nr6 =>
                "6",
            _ => "-"
        };
    }
}

/*
 * Turns a HostNamingLayerType into the caption shown to the user, looked up through
 * FramingLocalizationUtils.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public static class HostLayerTypeUtils
{
    /// <summary>
    /// Each listed value passes its own resource key and an English text to
    /// FramingLocalizationUtils.GetString. Values not listed get the fixed text '--No
    /// Translation--', which does not go through localization.
    /// </summary>
    public static string GetCaption(this HostNamingLayerType offsetType)
    {
        switch (offsetType)
        {
            case HostNamingLayerType.MainFrame:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeMainFrame", "Main Frame");
            case HostNamingLayerType.SecondaryFrame:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSecondaryFrame", "Secondary Frame");
            case HostNamingLayerType.VerticalNailer:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeVerticalNailer", "Vertical Nailer");
            case HostNamingLayerType.HorizontalNailer:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeHorizontalNailer", "Horizontal Nailer");
            case HostNamingLayerType.Siding:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSiding", "Siding");
            case HostNamingLayerType.VerticalSiding:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeVerticalSiding", "Vertical Siding");
            // HorizontalSiding is given the English text 'Roofing', and Sheeting below is given
            // 'Sheathing', so these captions differ from the member names.
            case HostNamingLayerType.HorizontalSiding:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeHorizontalSiding", "Roofing");
            case HostNamingLayerType.Sheeting:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeSheeting", "Sheathing");
            case HostNamingLayerType.Membrane:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeMembrane", "Membrane");
            case HostNamingLayerType.NailersMarking:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypeNailersMarking", "Nailer Marking Layer");
            case HostNamingLayerType.Panel:
                return FramingLocalizationUtils.GetString("globalCaptionCncLayerTypePanel", "Panel");
            default:
                return "--No Translation--";
        }
    }
}

/*
 * Holds corner connection settings for the free start and end of a wall and gives them their own
 * captions and images. Each CornerConnectionSettings slot is reused here: the L and butt slots are
 * given free-end labels instead of corner join labels. InitDisplayAttributes always runs the base
 * setup on each instance first and then overrides the captions and image keys. This order matters,
 * because the base call rewrites all four slots. For the same reason, the secondary images stay
 * empty from that call.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class FreeEndConnectionSet
{
    /// <summary>
    /// In the two free-end instances the captions below put inner sheathing on the L slots and
    /// outer sheathing on the butt slots.
    /// </summary>
    private CornerConnectionSettings _freeEndConnectionSheatingSettings = new CornerConnectionSettings();
    private CornerConnectionSettings _freeEndEndConnectionSheatingSettings = new CornerConnectionSettings();
    private CornerConnectionSettings _startEndConnectionInnerSheatingSettings = new CornerConnectionSettings();
    private CornerConnectionSettings _startEndConnectionOuterSheatingSettings = new CornerConnectionSettings();

    public CornerConnectionSettings FreeEndConnectionSheatingSettings
    {
        get => _freeEndConnectionSheatingSettings;
        set => _freeEndConnectionSheatingSettings = value;
    }

    public CornerConnectionSettings FreeEndEndConnectionSheatingSettings
    {
        get => _freeEndEndConnectionSheatingSettings;
        set => _freeEndEndConnectionSheatingSettings = value;
    }

    public CornerConnectionSettings StartEndConnectionInnerSheatingSettings
    {
        get => _startEndConnectionInnerSheatingSettings;
        set => _startEndConnectionInnerSheatingSettings = value;
    }

    public CornerConnectionSettings StartEndConnectionOuterSheatingSettings
    {
        get => _startEndConnectionOuterSheatingSettings;
        set => _startEndConnectionOuterSheatingSettings = value;
    }

    /// <summary>
    /// The four blocks follow one pattern: a base setup with the V flag off, then new captions and
    /// image keys for the first and second layer of the L and butt slots.
    /// </summary>
    public void InitDisplayAttributes()
    {
        // For the inner sheathing start and end instance, the L slots show the free start captions
        // with images S1 and S2. The butt slots show the free end captions with images E1 and E2.
        StartEndConnectionInnerSheatingSettings.InitDisplayAttributes(false);
        StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeStartInnerSheathing", "");
        StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeStartInnerSheathingSecondLayer", "");
        StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
        StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";

        StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathing", "");
        StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathingSecondLayer", "");
        StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
        StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";


        // The outer sheathing instance mirrors the inner one, with the same S and E image keys but
        // outer sheathing captions. Its two start captions are read with Localization.GetString,
        // and the other captions with FramingLocalizationUtils.GetString.
        StartEndConnectionOuterSheatingSettings.InitDisplayAttributes(false);
        StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.DisplayName =
            Localization.GetString("globalCaptionFreeStartOuterSheathing");
        StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.DisplayName =
            Localization.GetString("globalCaptionFreeStartOuterSheathingSecondLayer");
        StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
        StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";

        StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathing", "");
        StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathingSecondLayer", "");
        StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
        StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";

        // Here the L slots carry the inner sheathing free end captions with images I1 and I2. The
        // butt slots carry the outer sheathing captions with images O1 and O2.
        FreeEndConnectionSheatingSettings.InitDisplayAttributes(false);
        FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathing", "");
        FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathingSecondLayer", "");
        FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "I1";
        FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "I2";

        FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathing", "");
        FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathingSecondLayer", "");
        FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "O1";
        FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "O2";

        // Receives the same captions and images as FreeEndConnectionSheatingSettings, so the two
        // show identical labels in the interface.
        FreeEndEndConnectionSheatingSettings.InitDisplayAttributes(false);
        FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathing", "");
        FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathingSecondLayer", "");
        FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "I1";
        FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "I2";

        FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathing", "");
        FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathingSecondLayer", "");
        FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "O1";
        FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "O2";
    }
}

/*
 * Holds single-layer settings for the free wall ends: one start and end pair, plus two separate
 * connection settings. It assigns their captions and images.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class SingleLayerFreeEndConnectionSet
{
    private PartConnectionSettings _freeEndConnectionSheatingSettings = new PartConnectionSettings();
    private PartConnectionSettings _freeEndEndConnectionSheatingSettings = new PartConnectionSettings();
    private SingleLayerCornerConnectionSettings _startEndConnectionSheatingSettings =
        new SingleLayerCornerConnectionSettings();

    public PartConnectionSettings FreeEndConnectionSheatingSettings
    {
        get => _freeEndConnectionSheatingSettings;
        set => _freeEndConnectionSheatingSettings = value;
    }

    public PartConnectionSettings FreeEndEndConnectionSheatingSettings
    {
        get => _freeEndEndConnectionSheatingSettings;
        set => _freeEndEndConnectionSheatingSettings = value;
    }

    public SingleLayerCornerConnectionSettings StartEndConnectionSheatingSettings
    {
        get => _startEndConnectionSheatingSettings;
        set => _startEndConnectionSheatingSettings = value;
    }

    /// <summary>
    /// The start and end pair gets a base setup first and is then overridden. The L slot shows the
    /// start caption with S1, and the butt slot shows the end caption with E1.
    /// </summary>
    public void InitDisplayAttributes()
    {
        StartEndConnectionSheatingSettings.InitDisplayAttributes(false);
        StartEndConnectionSheatingSettings.LConnectionLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionStartConnection", "");
        StartEndConnectionSheatingSettings.LConnectionLayerSettings.DisplayImage = "S1";

        StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionEndConnection", "");
        StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.DisplayImage = "E1";


        // Both standalone settings get the end connection caption and image I1. Their secondary
        // images are not set here, so they keep whatever value they already hold.
        FreeEndConnectionSheatingSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionEndConnection", "");
        FreeEndConnectionSheatingSettings.DisplayImage = "I1";

        FreeEndEndConnectionSheatingSettings.DisplayName =
            FramingLocalizationUtils.GetString("globalCaptionEndConnection", "");
        FreeEndEndConnectionSheatingSettings.DisplayImage = "I1";
    }
}

/*
 * Holds connection settings for the L and butt joins of a corner, each with a first and a second
 * layer. It assigns their captions and images and picks the right one for a given part join.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class CornerConnectionSettings
{
    private PartConnectionSettings _lConnectionFirstLayerSettings = new PartConnectionSettings();
    private PartConnectionSettings _lConnectionSecondLayerSettings = new PartConnectionSettings();
    private PartConnectionSettings _buttConnectionFirstLayerSettings = new PartConnectionSettings();
    private PartConnectionSettings _buttConnectionSecondLayerSettings = new PartConnectionSettings();

    public PartConnectionSettings LConnectionFirstLayerSettings
    {
        get => _lConnectionFirstLayerSettings;
        set => _lConnectionFirstLayerSettings = value;
    }

    public PartConnectionSettings LConnectionSecondLayerSettings
    {
        get => _lConnectionSecondLayerSettings;
        set => _lConnectionSecondLayerSettings = value;
    }

    public PartConnectionSettings ButtConnectionFirstLayerSettings
    {
        get => _buttConnectionFirstLayerSettings;
        set => _buttConnectionFirstLayerSettings = value;
    }

    public PartConnectionSettings ButtConnectionSecondLayerSettings
    {
        get => _buttConnectionSecondLayerSettings;
        set => _buttConnectionSecondLayerSettings = value;
    }

    /// <summary>
    /// Init replaces all four instances, dropping any values the old ones held. The numeric names
    /// it sets are overwritten straight away by InitDisplayAttributes(false), which leaves the
    /// localized L and butt captions.
    /// </summary>
    public void Init()
    {
        LConnectionFirstLayerSettings = new PartConnectionSettings {DisplayName = "1"};
        LConnectionSecondLayerSettings = new PartConnectionSettings {DisplayName = "2"};
        ButtConnectionFirstLayerSettings = new PartConnectionSettings {DisplayName = "3"};
        ButtConnectionSecondLayerSettings = new PartConnectionSettings {DisplayName = "4"};

        InitDisplayAttributes(false);
    }

    /// <summary>
    /// Sets every caption, image key and an empty secondary image for all four slots. Callers that
    /// want other labels must override them after this call, because it rewrites all of them.
    /// </summary>
    public void InitDisplayAttributes(bool isVConnection)
    {
        ButtConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWall");
        ButtConnectionFirstLayerSettings.DisplayImage = "B1";
        ButtConnectionFirstLayerSettings.DisplayImageSecondary = "";

        ButtConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWallSecondLayer");
        ButtConnectionSecondLayerSettings.DisplayImage = "B2";
        ButtConnectionSecondLayerSettings.DisplayImageSecondary = "";

        LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionLConnectedWall");
        LConnectionFirstLayerSettings.DisplayImage = "L1";
        LConnectionFirstLayerSettings.DisplayImageSecondary = "";
        // In V mode only the caption changes; the image keys stay L1 and L2.
        if (isVConnection)
        {
            LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionVConnectedWall");
        }

        LConnectionSecondLayerSettings.DisplayName =
            Localization.GetString("globalCaptionLConnectedWallSecondLayer");
        LConnectionSecondLayerSettings.DisplayImage = "L2";
        LConnectionSecondLayerSettings.DisplayImageSecondary = "";
        if (isVConnection)
        {
            LConnectionSecondLayerSettings.DisplayName =
                Localization.GetString("globalCaptionVConnectedWallSecondLayer");
        }
    }

    /// <summary>
    /// Picks the slot by join kind and layer. For example, getButtConnected true with IsFirst true
    /// gives ButtConnectionFirstLayerSettings, and getButtConnected false with IsFirst false gives
    /// LConnectionSecondLayerSettings.
    /// </summary>
    internal PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool getButtConnected)
    {
        if (getButtConnected)
        {
            return partJoinInfo.IsFirst ? ButtConnectionFirstLayerSettings : ButtConnectionSecondLayerSettings;
        }

        return partJoinInfo.IsFirst ? LConnectionFirstLayerSettings : LConnectionSecondLayerSettings;
    }
}

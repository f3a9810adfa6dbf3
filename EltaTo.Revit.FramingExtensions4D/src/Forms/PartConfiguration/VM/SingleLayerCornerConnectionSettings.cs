/*
 * The single-layer version of the corner connection settings: one L slot and one butt slot, with
 * captions, images and selection by join kind.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class SingleLayerCornerConnectionSettings
{
    private PartConnectionSettings _lConnectionLayerSettings = new PartConnectionSettings();
    private PartConnectionSettings _buttConnectionLayerSettings = new PartConnectionSettings();

    public PartConnectionSettings LConnectionLayerSettings
    {
        get => _lConnectionLayerSettings;
        set => _lConnectionLayerSettings = value;
    }

    public PartConnectionSettings ButtConnectionLayerSettings
    {
        get => _buttConnectionLayerSettings;
        set => _buttConnectionLayerSettings = value;
    }

    /// <summary>
    /// Replaces both instances and drops their old values. The names "1" and "3" are overwritten at
    /// once by InitDisplayAttributes(false).
    /// </summary>
    public void Init()
    {
        LConnectionLayerSettings = new PartConnectionSettings {DisplayName = "1"};
        ButtConnectionLayerSettings = new PartConnectionSettings {DisplayName = "3"};

        InitDisplayAttributes(false);
    }

    /// <summary>
    /// Rewrites the captions, image keys and empty secondary images of both slots. In V mode only
    /// the L caption changes, and its image stays L1.
    /// </summary>
    public void InitDisplayAttributes(bool isVJoin)
    {
        ButtConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWall");
        ButtConnectionLayerSettings.DisplayImage = "B1";
        ButtConnectionLayerSettings.DisplayImageSecondary = "";

        LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionLConnectedWall");
        LConnectionLayerSettings.DisplayImage = "L1";
        LConnectionLayerSettings.DisplayImageSecondary = "";
        if (isVJoin)
        {
            LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionVConnectedWall");
        }
    }

    /// <summary>
    /// The choice depends only on getButtConnected: true gives the butt slot, false gives the L
    /// slot, whatever partJoinInfo holds.
    /// </summary>
    internal PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool getButtConnected)
    {
        return getButtConnected ? ButtConnectionLayerSettings : LConnectionLayerSettings;
    }
}

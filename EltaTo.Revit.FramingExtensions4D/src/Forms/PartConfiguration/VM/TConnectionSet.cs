/*
 * Reuses one corner connection settings object for T joins and relabels its L slots as T
 * connections.
 */
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

public class TConnectionSet
{
    private CornerConnectionSettings settings = new CornerConnectionSettings();

    public CornerConnectionSettings Settings
    {
        get => settings;
        set => settings = value;
    }

    /// <summary>
    /// After the base setup, only the L slots change, to T captions with images T1 and T2. The butt
    /// slots keep the butt captions and images B1 and B2 from the base call.
    /// </summary>
    public void InitDisplayAttributes()
    {
        Settings.InitDisplayAttributes(false);
        Settings.LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
        Settings.LConnectionSecondLayerSettings.DisplayName =
            Localization.GetString("globalCaptionTConnectedWallSecondLayer");
        Settings.LConnectionFirstLayerSettings.DisplayImage = "T1";
        Settings.LConnectionSecondLayerSettings.DisplayImage = "T2";
    }
}

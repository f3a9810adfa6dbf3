/*
 * Defines the tab providers for the CNC exporter configuration tree. Each constructor sets a TAG,
 * a localized display name with an English fallback and a shared side image.
 * ConfigTreeWindowCncExporterVM calls RefreshTabImages on them by name through reflection, passing
 * a ConfigurationVM. The methods must therefore stay public with that name and signature, even
 * though their bodies are empty.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.CncExporter;

public class MainExportSettingsTab : TreeViewTabProviderBase
{
    public MainExportSettingsTab()
    {
        TAG = "MainExportSettingsTab";
        DisplayName = Localization.GetString("globalCaptionExportSettings", "Export Settings");
        TabOutterImage =
            @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\CutOpening\Resources\Images\Side\CommonSetting.png";
    }

    /// <summary>
    /// Empty, so a settings change leaves the tab image as the constructor set it.
    /// </summary>
    public void RefreshTabImages(ConfigurationVM settings)
    {
    }
}

public class TrussExportSettingTab : TreeViewTabProviderBase
{
    public TrussExportSettingTab()
    {
        TAG = "TrussExportSettingTab";
        DisplayName = Localization.GetString("globalCaptionTrussSettings", "Truss Settings");
        TabOutterImage =
            @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\CutOpening\Resources\Images\Side\CommonSetting.png";
    }

    public void RefreshTabImages(ConfigurationVM settings)
    {
    }
}

public class WallExportSettingsTab : TreeViewTabProviderBase
{
    public WallExportSettingsTab()
    {
        TAG = "WallExportSettingsTab";
        DisplayName = Localization.GetString("globalCaptionWallSettings", "Wall Settings");
        TabOutterImage =
            @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\CutOpening\Resources\Images\Side\CommonSetting.png";
    }

    public void RefreshTabImages(ConfigurationVM settings)
    {
    }
}

/*
 * Builds the tree window model for the CNC exporter around one ConfigurationVM. The constructor
 * passes the configuration to the base TreeWindowVM, keeps it, subscribes to its PropertyChanged
 * and then adds the tree node. After that, every replacement of MainSettings, TrussSettings or
 * WallSettings reruns the tab image refresh. The refresh reaches each tab through reflection
 * rather than through a shared interface.
 */
using System.ComponentModel;
using Ac.Mui;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms.CncExporter;

public class ConfigTreeWindowCncExporterVM : TreeWindowVM
{
    private ConfigurationVM _sas = new ConfigurationVM();

    public ConfigTreeWindowCncExporterVM(ConfigurationVM sas)
        : base(sas)
    {
        _sas = sas;
        _sas.PropertyChanged += SettingsChangeed;
        // _sas must be assigned before this call, because the node and its tab take their Data
        // from _sas.MainSettings.
        InitTabs();
    }

    public ConfigurationVM SAS
    {
        get => _sas;
        set => _sas = value;
    }

    private void InitTabs()
    {
        var mainSitingsTab = new MainExportSettingsTab { Data = _sas.MainSettings };
        var title = Localization.GetString("globalCaptionMainSettings", "Export settings");
        var ids = new ObservableCollectionEx<ITreeViewTabProvider> { mainSitingsTab };
        TreeNodes.Add(new TreeViewNodeProvider(title, ids, "MainExportSettings")
        {
            ImageResourceName =
                @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\CutOpening\Resources\Images\Tree\MainSettings.png",
            Data = _sas.MainSettings
        });

        // Runs the refresh once so the tabs show their images before any property change arrives.
        SettingsChangeed(null, null);
    }

    public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
    {
        try
        {
            foreach (var treeViewNodeProvider in TreeNodes)
                foreach (var viewTabProvider in treeViewNodeProvider.TabsProvider)
                    try
                    {
                        // Looks up a public RefreshTabImages that takes a ConfigurationVM. If a
                        // tab lacks it, GetMethod returns null and the call throws; the inner
                        // catch absorbs that, so the remaining tabs are still refreshed.
                        viewTabProvider.GetType().GetMethod("RefreshTabImages").Invoke(viewTabProvider, new object[]
                        {
                            SAS
                        });
                    }
                    catch
                    {
                    }
        }
        catch
        {
        }
    }
}

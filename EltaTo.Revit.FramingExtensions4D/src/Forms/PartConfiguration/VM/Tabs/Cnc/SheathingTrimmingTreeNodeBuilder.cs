/*
 * Builds the sheathing trimming node of the configuration tree, with one tab per item of a
 * SheathingTrimmingConfiguration, and serves the add and remove requests those tabs raise. The
 * window, visibility settings, image base path, configuration and a shared
 * AddRemoveConfigurationTabBuilder are supplied through chained calls before Provide, which reads
 * them all. Every tab, including tabs added later, comes from CreateTab with AddTab and RemoveTab
 * bound as its callbacks. Both callbacks keep the configuration's item list and the node's tab
 * list in step, then reassign tc's ItemsSource and selection.
 */
using System;
using System.Windows.Controls;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SheathingTrimmingTreeNodeBuilder
    {
        private TreeConfigMainWindow _mainView;
        private SheathingTrimmingConfiguration _config;
        private AddRemoveConfigurationTabBuilder _tabBuilder;
        private string _treeImagesBasePath;
        /// <summary>
        /// This field is static, so every builder reads the value most recently passed to
        /// UsingVisibilitySettings on any builder.
        /// </summary>
        private static AdvancedExportSettingsVisibility _visibilitySettings;

        private SheathingTrimmingTreeNodeBuilder(TreeConfigMainWindow mainView) 
        {
            _mainView = mainView;
        }

        public static SheathingTrimmingTreeNodeBuilder ForTreeConfigMainWindow(TreeConfigMainWindow mainView)
        {
            return new SheathingTrimmingTreeNodeBuilder(mainView);
        }

        public SheathingTrimmingTreeNodeBuilder UsingVisibilitySettings(AdvancedExportSettingsVisibility settings)
        {
            _visibilitySettings = settings;
            return this;
        }

        public SheathingTrimmingTreeNodeBuilder SetTabImageBasePath(string treeImagesBasePath)
        {
            _treeImagesBasePath = treeImagesBasePath;
            return this;
        }

        public SheathingTrimmingTreeNodeBuilder ForConfiguration(SheathingTrimmingConfiguration configuration)
        {
            _config = configuration;
            return this;
        }

        public SheathingTrimmingTreeNodeBuilder UsingTabBuilder(AddRemoveConfigurationTabBuilder tabBuilder)
        {
            _tabBuilder = tabBuilder;
            return this;
        }

        public TreeViewNodeProvider Provide()
        {
            var node = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSheetingTrimmingConfig", "Sheathing Trimming"),
                new ObservableCollectionEx<ITreeViewTabProvider>(), "SheetingTrimmingConfig")
            {
                VisibilitySettings = _visibilitySettings,
                ImageResourceName = _treeImagesBasePath + "OpeningTrimmingTree.png"
            };

           node.Data = node;

            // An empty ConfigItems gives a node with no tabs, and so no tab exists to raise
            // AddTab.
            foreach (var item in _config.ConfigItems)
            {
                node.TabsProvider.Add(CreateTab(item));
            }

            return node;
        }

        /// <summary>
        /// All six setters of the shared tab builder are applied on each call, so no value from the
        /// previous tab carries over.
        /// </summary>
        private ITreeViewTabProvider CreateTab(SheetingTrimmingConfig configItem)
        {
            return _tabBuilder
                .SetAddTabAction(new WeakAction<TreeViewTabProviderWithAddRemove>(AddTab, true))
                .SetRemoveTabAction(new WeakAction<TreeViewTabProviderWithAddRemove>(RemoveTab, true))
                .SetTagName("SheetingTrimmingConfigTab")
                .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionSheetingTrimming", "Sheathing Trimming"))
                .SetTabInnerImage(@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\SheathingTrimming_Tab_2D.png")
                .SetDataContext(configItem)
                .Build();
        }

        public void AddTab(TreeViewTabProviderWithAddRemove tabsProvider)
        {
            try
            {
                // Caps the list: with ten items already present, the request does nothing.
                if (_config.ConfigItems.Count == 10)
                {
                    return;
                }

                // The add needs the node held in the window's NodeData; if that is not a
                // TreeViewNodeProvider, nothing changes.
                if (!(_mainView.NodeData is TreeViewNodeProvider node))
                {
                    return;
                }

                if (!(tabsProvider.Data is SheetingTrimmingConfig parameters))
                {
                    return;
                }
                
                // The clicked tab's item serves only as a template: its clone is edited and
                // stored, and a null clone ends the add before either list changes.
                parameters = ObjectCopier.CloneXML(parameters);
                if (parameters == null)
                {
                    return;
                }
                
                // A new GUID string keeps the copy's Uid distinct from its template's.
                parameters.Uid = Guid.NewGuid().ToString();
                parameters.ValidForLayers.InverseUtilizedLayers();

                // The configuration is updated before the tab list. An exception after this point
                // is caught below, which leaves the item in the configuration without a tab.
                _config.ConfigItems.Add(parameters);

                var newTab = CreateTab(parameters);
                node.TabsProvider.Add(newTab);

                _mainView.tc.ItemsSource = node.TabsProvider;
                _mainView.tc.SelectedItem = newTab;
            }
            catch
            {

            }
        }

        public void RemoveTab(TreeViewTabProviderWithAddRemove tabsProvider)
        {
            try
            {
                // With a single item left, the request does nothing.
                if (_config.ConfigItems.Count == 1)
                {
                    return;
                }

                if (!(_mainView.NodeData is TreeViewNodeProvider node))
                {
                    return;
                }

                _config.ConfigItems.Remove(tabsProvider.Data as SheetingTrimmingConfig);

                // The index is read before removal, while the tab is still in the list.
                var currentTabIndex = node.TabsProvider.IndexOf(tabsProvider);
                node.TabsProvider.Remove(tabsProvider);

                _mainView.tc.ItemsSource = node.TabsProvider;
                // Picks the index to the left of the removed tab, or keeps 0 when the first tab
                // was removed. For example, removing index 2 of four tabs gives 1, and removing
                // index 0 gives 0. A tab that was not found gives -1, which is passed on
                // unchanged.
                _mainView.tc.SelectedIndex = currentTabIndex > 0 ? currentTabIndex - 1 : currentTabIndex;

            }
            catch
            {

            }
        }        
    }
}

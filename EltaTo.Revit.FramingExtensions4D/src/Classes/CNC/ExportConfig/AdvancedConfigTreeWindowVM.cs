/*
 * Builds the navigation tree for the advanced CNC export settings window and keeps it in step with
 * one shared settings object. The constructor stores the window, the settings, the filter
 * view-model container and the visibility flags, then calls InitTabs. InitTabs adds one tree node
 * per enabled flag, each holding tabs whose Data points at part of the settings object, and loads
 * persisted filter rules into filter view models that it attaches to the configs. Property changes
 * on the settings refresh every tab's images through reflection. InitHandlers and RemoveHandlers
 * attach and detach list selection handling, which swaps the tab control style and drag-drop, and
 * the Add/Remove methods clone or delete repeatable configurations, keeping between one and ten.
 */
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.Windows.Controls;
using Tabs = EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// View model behind the tree configuration window; the settings object is passed to the base
    /// constructor as well as stored here.
    /// </summary>
    public class AdvancedConfigTreeWindowVM : TreeWindowVM
    {
        /// <summary>
        /// Shared settings object; each tree node and tab built in InitTabs gets one of its
        /// members, or the object itself, as Data.
        /// </summary>
        private AdvancedConfigVM _sas;
        /// <summary>
        /// Window whose listBox (tree nodes), tc (tab control) and NodeData (current node) this
        /// class reads and changes.
        /// </summary>
        TreeConfigMainWindow _mainView;

        #region Settings
        /// <summary>
        /// Supplies the filter view models and the AvailableStructuralFramingFilters list from
        /// which new filter view models are built.
        /// </summary>
        private AdvancedExportSettingsFiltersVms _advancedExportSettingsFiltersVms;
        /// <summary>
        /// Flags read once in InitTabs to decide which nodes and tabs exist; also handed to every
        /// node as its VisibilitySettings.
        /// </summary>
        private AdvancedExportSettingsVisibility _advancedExportSettingsVisibilitySettings;

        /// <summary>
        /// Passed to each tab's RefreshTabImages call in SettingsChangeed.
        /// </summary>
        public AdvancedConfigVM SAS
        {
            get { return _sas; }
            set { _sas = value; }
        }

        /// <summary>
        /// Same window as the field; replacing it after construction does not move handlers already
        /// attached by InitHandlers.
        /// </summary>
        public TreeConfigMainWindow MainView
        {
            get { return _mainView; }
            set { _mainView = value; }
        }

        /// <summary>
        /// Construction builds the whole tree at once, so every dependency must be non-null before
        /// the call; InitTabs dereferences each of them.
        /// </summary>
        public AdvancedConfigTreeWindowVM(TreeConfigMainWindow mainView, AdvancedConfigVM sas, AdvancedExportSettingsFiltersVms advancedExportSettingsFiltersVms,
            AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings) : base(sas)
        {
            _mainView = mainView;
            _sas = sas;
            // Subscribed before InitTabs runs, so every later property change on the settings
            // triggers SettingsChangeed over all tabs built here.
            _sas.PropertyChanged += SettingsChangeed;
            _advancedExportSettingsFiltersVms = advancedExportSettingsFiltersVms;
            _advancedExportSettingsVisibilitySettings = advancedExportSettingsVisibilitySettings;
            // Must run after both fields above are set, because InitTabs reads the visibility
            // flags and filter view models from them.
            InitTabs();
        } 
        #endregion Settings

        /// <summary>
        /// Attaches list selection handling; call it once per RemoveHandlers call, because
        /// attaching again adds a second subscription.
        /// </summary>
        public void InitHandlers()
        {
            _mainView.listBox.SelectionChanged += Node_SelectionChanged;
        }

        /// <summary>
        /// Detaches only the list selection handler; the PropertyChanged subscription made in the
        /// constructor stays in place.
        /// </summary>
        public void RemoveHandlers()
        {
            _mainView.listBox.SelectionChanged -= Node_SelectionChanged;
        }
#pragma warning disable CA1416
        /// <summary>
        /// Pack URI prefix for tree node icons; each node appends a file name such as
        /// ElementIdTree.png to it.
        /// </summary>
        private string TreeImagesBasePath => @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tree\";

        /// <summary>
        /// Appends nodes to TreeNodes in the fixed order of the blocks below, each only when its
        /// visibility flag is true, so the visible tree order follows this method. It ends by
        /// refreshing tab images once, since no property change has fired yet.
        /// </summary>
        private void InitTabs()
        {
            // One builder instance serves every tab made through it; each chain sets tag, caption,
            // image and data context before Build.
            var builder = new Tabs.Cnc.TreeConfigTabBuilder<Tabs.MouseMoveChangeImageTabBase>();
            // Element identification node; it is added whenever its flag is set, even if every
            // sub-tab flag is false and its tab list stays empty.
            if (_advancedExportSettingsVisibilitySettings.ElementIdentificationTreeNodeVisible)
            {
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                if (_advancedExportSettingsVisibilitySettings.ElementIdNameConfigTabVisibleWup)
                {
                    // Built directly rather than through the builder; outer image hidden and group
                    // box caption cleared so the tab fills the node.
                    var elementNamingTab = new Tabs.Cnc.ElementNamingConfigTab
                    {
                        TabOutterImageVisible = false,
                        GroupBoxDisplayName = null,
                        Data = _sas.ElementIdNameSettings,
                    };
                    tabs.Add(elementNamingTab);
                }
                if (_advancedExportSettingsVisibilitySettings.PanelsUserAttributesTabVisible)
                {
                    // The three attribute tabs share one tag and image and differ only in caption
                    // and in the attribute view model used as data context.
                    var panelUserAttributesTab = builder
                        .SetTagName("UserAttributesTextBoxBasedConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionPanelAttributesConfigTab", "Panel Attributes"))
                        .SetBaseImageName("CNC_Mark_Tab")
                        .SetDataContext(_sas.UserAttributesByText.PanelAttributesVm)
                        .Build();
                    tabs.Add(panelUserAttributesTab);
                }
                if (_advancedExportSettingsVisibilitySettings.ElementsUserAttributesTabVisible)
                {
                    var panelUserAttributesTab = builder
                        .SetTagName("UserAttributesTextBoxBasedConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionElementAttributesConfigTab", "Element Attributes"))
                        .SetBaseImageName("CNC_Mark_Tab")
                        .SetDataContext(_sas.UserAttributesByText.StructuralFramingAttributesVm)
                        .Build();
                    tabs.Add(panelUserAttributesTab);
                }
                if (_advancedExportSettingsVisibilitySettings.SheathingUserAttributesTabVisible)
                {
                    var panelUserAttributesTab = builder
                        .SetTagName("UserAttributesTextBoxBasedConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionSheathingAttributesConfigTab", "Sheathing Attributes"))
                        .SetBaseImageName("CNC_Mark_Tab")
                        .SetDataContext(_sas.UserAttributesByText.SheathingAttributesVm)
                        .Build();
                    tabs.Add(panelUserAttributesTab);
                }

                // Node caption is localized with an English fallback; the tag string identifies
                // the node, and Node_SelectionChanged compares node tags.
                var elementIdTabProvider = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionElementIdNameConfig", "Element Identification"),
                    tabs, "ElementIdNameConfig")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"ElementIdTree.png",
                    Data = _sas.ElementIdNameSettings
                };
                TreeNodes.Add(elementIdTabProvider);
            }
            // Main frame node; every tab in it binds to MainFrameConfig or one of its members.
            if (_advancedExportSettingsVisibilitySettings.MainFrameTreeNodeVisible)
            {
                var mainframeTabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                if (_advancedExportSettingsVisibilitySettings.AddRotatedPlatesNailingTab)
                {
                    // Filter view models are filled from persisted rules first and only then
                    // attached to the config, so the attached model already shows the saved rules.
                    EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                        .SetValuesByConfig(_advancedExportSettingsFiltersVms.RotatedPlatesNailingFilteringVm, _sas.MainFrameConfig.Filters.RotatedPlatesNailingFilterRules);
                    // Rotated plate filters reuse view models owned by the filter container rather
                    // than building new ones.
                    _sas.MainFrameConfig.Filters.RotatedPlatesNailingFiltersVm = _advancedExportSettingsFiltersVms.RotatedPlatesNailingFilteringVm;

                    EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                       .SetValuesByConfig(_advancedExportSettingsFiltersVms.RotatedPlatesStudsNailingFilteringVm, _sas.MainFrameConfig.Filters.RotatedPlatesStudsNailingFilterRules);
                    _sas.MainFrameConfig.Filters.RotatedPlatesStudsNailingFiltersVm = _advancedExportSettingsFiltersVms.RotatedPlatesStudsNailingFilteringVm;
                    var rotatedPlatesTab = builder
                        .SetTagName("RotatedPlatesNailingConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionRotatedPlatesConfigTab", "Rotated Plates"))
                        .SetBaseImageName("RotatedPlatesNailing_Tab")
                        .SetDataContext(_sas.MainFrameConfig)
                        .Build();
                    mainframeTabs.Add(rotatedPlatesTab);
                }
                // Pads tab needs no filter setup; it binds to the whole MainFrameConfig like the
                // rotated plates tab.
                if (_advancedExportSettingsVisibilitySettings.AddPadsNailingTab)
                {
                    var padsNailingTab = builder
                      .SetTagName("PadsNailingConfigTab")
                      .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionPadsConfigTab", "Pads"))
                      .SetBaseImageName("PadsNailing_Tab")
                      .SetDataContext(_sas.MainFrameConfig)
                      .Build();
                    mainframeTabs.Add(padsNailingTab);
                }
                if (_advancedExportSettingsVisibilitySettings.AddPlatesSettingsTab)
                {
                    var platesSettingsVm = builder
                      .SetTagName("PlatesSettingsConfigTab")
                      .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionPlatesConfigTab", "Plates"))
                      .SetBaseImageName("CNC_Mark_Tab")
                      .SetDataContext(_sas.MainFrameConfig.PlatesSettings)
                      .Build();
                    mainframeTabs.Add(platesSettingsVm);
                }
                if (_advancedExportSettingsVisibilitySettings.AddBottomPlatesNailingTab)
                {
                    // A fresh filter view model is built per tab from the available framing
                    // filters, so bottom and top plate stud filters do not share state.
                    var studFiltersVm = _advancedExportSettingsFiltersVms.ConstructFilteringBy3ViewModel(_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters);
                    EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                      .SetValuesByConfig(studFiltersVm, _sas.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRules);
                    _sas.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRulesVm = studFiltersVm;
                    // Bottom and top plate tabs share a tag and differ in caption and data
                    // context.
                    var siblingPlatesModel = builder
                      .SetTagName("PlatesToStudsNailingConfigTab")
                      .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionBottomPlatesConfigTab", "Bottom Plates"))
                      .SetBaseImageName("RotatedPlatesNailing_Tab")
                      .SetDataContext(_sas.MainFrameConfig.BottomPlatesNailingSettings)
                      .Build();
                    mainframeTabs.Add(siblingPlatesModel);
                }
                if (_advancedExportSettingsVisibilitySettings.AddTopPlatesNailingTab)
                {
                    // Same setup as bottom plates, against TopPlatesNailingSettings.
                    var studFiltersVm = _advancedExportSettingsFiltersVms.ConstructFilteringBy3ViewModel(_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters);
                    EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                     .SetValuesByConfig(studFiltersVm, _sas.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRules);
                    _sas.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRulesVm = studFiltersVm;
                    var siblingPlatesModel = builder
                      .SetTagName("PlatesToStudsNailingConfigTab")
                      .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionTopPlatesConfigTab", "Top Plates"))
                      .SetBaseImageName("RotatedPlatesNailing_Tab")
                      .SetDataContext(_sas.MainFrameConfig.TopPlatesNailingSettings)
                      .Build();
                    mainframeTabs.Add(siblingPlatesModel);
                }
                var elementIdTabProvider = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionMainFrame", "Main Frame"),
                    mainframeTabs, "MainFrameConfig")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"ElementIdTree.png",
                    Data = _sas.MainFrameConfig
                };
                TreeNodes.Add(elementIdTabProvider);
            }
            // One add/remove tab per secondary frame configuration; with no configurations the
            // node is still added, with no tabs.
            if (_advancedExportSettingsVisibilitySettings.AdditionalFramesTreeNodeVisible)
            {
                var additionalFramingTabs = new ObservableCollectionEx<ITreeViewTabProvider>();
                foreach (var cfg in _sas.SecondaryFramingConfig.Configurations)
                {
                    var frameTab = ConstructSecondaryFrameConfigTabProvider(cfg);
                    additionalFramingTabs.Add(frameTab);
                }
                var tabProvider = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionAdditionalFraming", "Additional Framing"),
                    additionalFramingTabs, "AdditionalFramingConfigTab")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"ElementIdTree.png",
                };
                // The node's Data is the node itself rather than a settings object, since its tabs
                // each carry their own configuration.
                tabProvider.Data = tabProvider;
                TreeNodes.Add(tabProvider);
            }
            // Single-tab node; tab and node both take the membrane nailing settings as Data.
            if (_advancedExportSettingsVisibilitySettings.MembraneNailingConfigTreeNodeVisible)
            {
                var membraneNailingModel = new Tabs.Cnc.MembraneNailingConfigTab
                {
                    TabOutterImageVisible = false,
                    GroupBoxDisplayName = null,
                    Data = _sas.MembraneNailingSettings,
                };
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionMembraneNailingConfig", "Membrane Nailing");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    membraneNailingModel
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "MembraneNailingConfig")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"MembraneNailingTree.png",
                    Data = _sas.MembraneNailingSettings,
                };
                

                TreeNodes.Add(tabProvider);
            }
            if (_advancedExportSettingsVisibilitySettings.InteriorSheatingNailingTreeNodeVisible)
            {
                // Only the first config item whose offset type is NailersFilteringRules receives
                // the nailers filter view model; with none, this step is skipped.
                var nailerFilterRule = _sas.SheatingInteriorNailingSettings.ConfigItems.Find(x => x.NailingOffsetType == Classes.Parts.PartAnalysis.CncNailing.NailingLineOffsetType.NailersFilteringRules);
                if (nailerFilterRule != null)
                {
                    nailerFilterRule.NailersFilteringVM = _advancedExportSettingsFiltersVms.InteriorSheatingNailersFilteringVm;
                }

                // Parts filter view model is loaded from the persisted PartsFilterRules and then
                // stored back on the settings.
                EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                    .SetValuesByConfig(_advancedExportSettingsFiltersVms.InteriorSheatingFilteringVm, _sas.SheatingInteriorNailingSettings.PartsFilterRules);
                _sas.SheatingInteriorNailingSettings.PartsFilteringVM = _advancedExportSettingsFiltersVms.InteriorSheatingFilteringVm;

                // The constructor takes localization key and fallback pairs, here the same pair
                // for both.
                var model = new Tabs.Cnc.InteriorSheatingNailingTab("globalCaptionInteriorSheathingNailingStapling", "Interior Sheating Nailing/Stapling", "globalCaptionInteriorSheathingNailingStapling", "Interior Sheating Nailing/Stapling");
                model.TabOutterImageVisible = false;
                model.GroupBoxDisplayName = null;
                model.Data = _sas.SheatingInteriorNailingSettings;
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionInteriorSheathingNailingStapling", "Interior Sheating Nailing/Stapling");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    model
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "InteriorSheatingNailing")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"SheathingLayoutTree.png",
                    Data = _sas.SheatingInteriorNailingSettings
                };
                TreeNodes.Add(tabProvider);
            }
            // Mirrors the interior sheathing block using the exterior settings and exterior filter
            // view models.
            if (_advancedExportSettingsVisibilitySettings.ExteriorSheatingNailingTreeNodeVisible)
            {
                var nailerFilterRule = _sas.SheatingExteriorNailingSettings.ConfigItems.Find(x => x.NailingOffsetType == Classes.Parts.PartAnalysis.CncNailing.NailingLineOffsetType.NailersFilteringRules);
                if (nailerFilterRule != null)
                {
                    nailerFilterRule.NailersFilteringVM = _advancedExportSettingsFiltersVms.ExteriorSheatingNailersFilteringVm;
                }
                EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                    .SetValuesByConfig(_advancedExportSettingsFiltersVms.ExteriorSheatingFilteringVm, _sas.SheatingExteriorNailingSettings.PartsFilterRules);
                _sas.SheatingExteriorNailingSettings.PartsFilteringVM = _advancedExportSettingsFiltersVms.ExteriorSheatingFilteringVm;
                var model = new Tabs.Cnc.ExteriorSheatingNailingTab("globalCaptionExteriorSheathingNailingStapling", "Exterior Sheating Nailing/Stapling", "globalCaptionExteriorSheathingNailingStapling", "Exterior Sheating Nailing/Stapling");
                model.TabOutterImageVisible = false;
                model.GroupBoxDisplayName = null;
                model.Data = _sas.SheatingExteriorNailingSettings;
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionExteriorSheathingNailingStapling", "Exterior Sheating Nailing/Stapling");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    model
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "ExteriorSheatingNailing")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"SheathingLayoutTree.png",
                    Data = _sas.SheatingExteriorNailingSettings
                };
                TreeNodes.Add(tabProvider);
            }
            // Sheathing nesting node.
            if (_advancedExportSettingsVisibilitySettings.SheathingNestingTreeNodeVisible)
            {
                var nestingConfig = new Tabs.Cnc.SheathingNestingConfigTab("globalCaptionSheathingNesting", "Sheathing Nesting", "globalCaptionSheathingNesting", "Sheathing Nesting");
                nestingConfig.TabOutterImageVisible = false;
                nestingConfig.GroupBoxDisplayName = null;
                // A new nesting view model is created from the persisted settings and material
                // parameters and stored on the settings before the tab binds to it; the node's
                // Data stays the raw settings.
                _sas.SheathingNestingConfigVm = SheathingNestingConfigViewModel.Create(_sas.SheathingNestingConfigSettings, _advancedExportSettingsFiltersVms.SheathingNestingByMaterialParameters);
                nestingConfig.Data = _sas.SheathingNestingConfigVm;
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionSheathingNesting", "Sheathing Nesting");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    nestingConfig
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "ExteriorSheatingNailing")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"SheathingLayoutTree.png",
                    Data = _sas.SheathingNestingConfigSettings
                };
                TreeNodes.Add(tabProvider);
            }
            if (_advancedExportSettingsVisibilitySettings.SheetingTrimmingConfigTreeNodeVisible)
            {
                // Built through a fluent builder that also receives the window and tab builder;
                // the builder is kept in a field and its Provide result becomes the node.
                _sheathingTrimmingTabsProvider = Tabs.Cnc.SheathingTrimmingTreeNodeBuilder
                    .ForTreeConfigMainWindow(_mainView)
                    .UsingVisibilitySettings(_advancedExportSettingsVisibilitySettings)
                    .SetTabImageBasePath(TreeImagesBasePath)
                    .UsingTabBuilder(Tabs.Cnc.AddRemoveConfigurationTabBuilder.InitNew())
                    .ForConfiguration(_sas.SheathingTrimmingSettings);
                TreeNodes.Add(_sheathingTrimmingTabsProvider.Provide());
            }
            // Single-tab node bound to the nailers marking settings.
            if (_advancedExportSettingsVisibilitySettings.NailersMarkingConfigTabProviderVisible)
            {
                var model = new Tabs.Cnc.NailersMarkingConfigTabProvider();
                model.TabOutterImageVisible = false;
                model.GroupBoxDisplayName = null;
                model.Data = _sas.NailersMarkingSettings;
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionNailersMarkingConfig", "Position Marking");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    model
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "NailersMarkingConfig")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"NailersMarkingTree.png",
                    Data = _sas.NailersMarkingSettings
                };
                TreeNodes.Add(tabProvider);
            }
            // Single-tab node bound to the siding trimming settings.
            if (_advancedExportSettingsVisibilitySettings.SidingTrimmingConfigTreeNodeVisible)
            {
                var model = new Tabs.Cnc.SidingTrimmingConfigTab();
                model.TabOutterImageVisible = false;
                model.GroupBoxDisplayName = null;
                model.Data = _sas.SidingTrimmingSettings;
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionSidingTrimmingConfig", "Siding Trimming");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    model
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "SidingTrimmingConfig")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"SidingTrimmingTree.png",
                    Data = _sas.SidingTrimmingSettings
                };
                TreeNodes.Add(tabProvider);
            }

            // Skipped when no framing filter list is available, because every siding tab builds
            // two filter view models from that list.
            if (_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters is not null && _advancedExportSettingsVisibilitySettings.SidingNailingConfigTreeNodeVisible)
            {
                var tabs = new System.Collections.Generic.List<TreeViewTabProviderWithAddRemove>();
                // A null or empty list is replaced with one default configuration, so the node
                // always starts with at least one tab; RemoveSidingNailingConfigTab keeps that
                // minimum.
                if (CollectionUtils.IsNullOrEmptyIList(_sas.SidingNailingSettings))
                {
                    _sas.SidingNailingSettings = new System.Collections.Generic.List<SidingNailingConfig> { SidingNailingConfig.InitNew() };
                }

                foreach (var cfg in _sas.SidingNailingSettings)
                {
                    var frameTab = ConstructSidingNailingConfigTabProvider(cfg);
                    tabs.Add(frameTab);
                }

                // The plain list is copied into an observable collection so later Add/Remove calls
                // can change the node's tabs.
                var tabProvider = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionSidingNailingConfig", "Siding Nailing"),
                    new ObservableCollectionEx<ITreeViewTabProvider>(tabs), "SidingNailingConfig")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"SidingNailingTree.png",
                };
                // As with additional framing, the node's Data is the node itself.
                tabProvider.Data = tabProvider;
                TreeNodes.Add(tabProvider);
            }
            // Blocked area node with two tabs, sheathing then siding; the node's Data is the whole
            // settings object.
            if (_advancedExportSettingsVisibilitySettings.BlockedAreaTreeNodeVisible)
            {
                var sheethingBlockedAreaTab = builder
                  .SetTagName("SheatingBlockedAreaTab")
                  .SetDisplayName(FramingLocalizationUtils.GetString("enumFrameLayerTypeSheeting", "Sheathing"))
                  .SetTabOutterImageVisible(false)
                  .SetBaseImageName("SheathingTrimming_Tab")
                  .SetDataContext(_sas.SheethingBlockedArea)
                  .Build();
                var sidingBlockedAreaTab = builder
                  .SetTagName("SidingBlockedAreaTab")
                  .SetDisplayName(FramingLocalizationUtils.GetString("labelSiding", "Siding"))
                  .SetTabOutterImageVisible(false)
                  .SetBaseImageName("SidingTrimming_Tab")
                  .SetDataContext(_sas.SidingBlockedArea)
                  .Build();
                var nodeCaption = Ac.Mui.Localization.GetString("globalCaptionBlockedArea", "Blocked Area");
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    sheethingBlockedAreaTab,
                    sidingBlockedAreaTab,
                };
                var tabProvider = new TreeViewNodeProvider(nodeCaption, tabs, "BlockedAreaConfigTreeNode")
                {
                    VisibilitySettings = _advancedExportSettingsVisibilitySettings,
                    ImageResourceName = TreeImagesBasePath + @"OpeningTrimmingTree.png",
                    Data = _sas,
                };
                TreeNodes.Add(tabProvider);
            }
            // Initial image refresh for every tab just built, with null arguments because the
            // handler ignores them.
            SettingsChangeed(null, null);
        }

        /// <summary>
        /// Builds one add/remove tab for a secondary frame configuration. Studs and frame filters
        /// each get a new view model filled from the config's persisted rules, and the tab's Data
        /// is set to the config so Add/Remove can recover it.
        /// </summary>
        private ITreeViewTabProvider ConstructSecondaryFrameConfigTabProvider(SecondaryFrameConfiguration config)
        {
            var studFiltersVm = _advancedExportSettingsFiltersVms.ConstructFilteringBy3ViewModel(_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters);
            EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                .SetValuesByConfig(studFiltersVm, config.StudsFilter.FilterRules);
            config.StudsFilter.FilterRulesVm = studFiltersVm;

            var framesFiltersVm = _advancedExportSettingsFiltersVms.ConstructFilteringBy3ViewModel(_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters);
            EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                .SetValuesByConfig(framesFiltersVm, config.FrameFilter.FilterRules);
            config.FrameFilter.FilterRulesVm = framesFiltersVm;

            // Add and remove callbacks are wrapped in WeakAction, and both route back to this
            // class's secondary frame methods.
            var tabProvider = Tabs.Cnc.AddRemoveConfigurationTabBuilder
                .InitNew()
                .SetAddTabAction(new Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<TreeViewTabProviderWithAddRemove>(AddSecondaryFrameConfigTab, false))
                .SetRemoveTabAction(new Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<TreeViewTabProviderWithAddRemove>(RemoveSecondaryFrameConfigTab, false))
                .SetTagName("SecondaryFramingConfigTab")
                .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionSecondaryFrameNailing", "Secondary Frame Nailing"))
                .SetTabInnerImage(@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\SidingNailing_Tab_2D.png")
                .Build();
            // Data must be the configuration itself: AddSecondaryFrameConfigTab clones it and
            // RemoveSecondaryFrameConfigTab removes it from the list by this reference.
            tabProvider.Data = config;

            return tabProvider;
        }

        /// <summary>
        /// Siding counterpart of the secondary frame tab builder: FilterRules feed FilteringVM and
        /// SidingFilterRules feed SidingFilteringVM.
        /// </summary>
        private TreeViewTabProviderWithAddRemove ConstructSidingNailingConfigTabProvider(SidingNailingConfig sidingNailingConfig)
        {

            var sidingFiltersVm = _advancedExportSettingsFiltersVms.ConstructFilteringBy3ViewModel(_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters);
            EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                .SetValuesByConfig(sidingFiltersVm, sidingNailingConfig.FilterRules);
            sidingNailingConfig.FilteringVM = sidingFiltersVm;


            var framesFiltersVm = _advancedExportSettingsFiltersVms.ConstructFilteringBy3ViewModel(_advancedExportSettingsFiltersVms.AvailableStructuralFramingFilters);
            EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>
                .SetValuesByConfig(framesFiltersVm, sidingNailingConfig.SidingFilterRules);
            sidingNailingConfig.SidingFilteringVM = framesFiltersVm;

            var tabProvider = Tabs.Cnc.AddRemoveConfigurationTabBuilder
                .InitNew()
                .SetAddTabAction(new Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<TreeViewTabProviderWithAddRemove>(AddSidingNailingConfigTab, false))
                .SetRemoveTabAction(new Wpf.Extensions.EventsHandlers.WeakAction.WeakAction<TreeViewTabProviderWithAddRemove>(RemoveSidingNailingConfigTab, false))
                .SetTagName("SidingNailingConfigTab")
                .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionSidingNailingConfig", "Siding Nailing"))
                .SetTabInnerImage(@"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\SidingNailing_Tab_2D.png")
                .Build();
            // The siding Add/Remove methods read this Data back as a SidingNailingConfig.
            tabProvider.Data = sidingNailingConfig;
            return tabProvider;
        }

        /// <summary>
        /// Refreshes images on every tab of every node. Tabs are not typed for this, so the method
        /// is found by name on each tab's runtime type and invoked with SAS as its single argument;
        /// tabs without it are skipped. Each tab has its own catch, so an exception from one tab,
        /// including an ambiguous name match, is ignored and the loop continues.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var node in TreeNodes)
                {
                    foreach (var tab in node.TabsProvider)
                    {
                        try
                        {
                            // GetMethod by name alone finds only public methods.
                            var method = tab.GetType().GetMethod("RefreshTabImages");
                            if (method != null)
                            {
                                method.Invoke(tab, new object[] { SAS });
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adjusts the tab control when a different tree node is chosen. SelectionChanged is a
        /// routed event, so selections raised by nested selectors also reach this handler; only
        /// those whose Source is a ListBox are handled.
        /// </summary>
        private void Node_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.Source is ListBox)
                {
                    var treeNodo = _mainView.listBox.SelectedItem as TreeViewNodeProvider;
                    if (treeNodo != null)
                    {
                        var innerTag = treeNodo.TAG;
                        // Only these three node tags get the add/remove tab style and drag-drop;
                        // every other node restores the plain style and removes drag-drop.
                        if (innerTag == "SidingNailingConfig" || innerTag == "AdditionalFramingConfigTab" || innerTag== "SheetingTrimmingConfig")
                        {
                            // The drag-drop handler is created on first use and reused for later
                            // selections.
                            if (_tabsDragDropHandler == null)
                            {
                                _tabsDragDropHandler = new AdvancedConfigTabsDragDrip(this);
                            }
                            // The style is looked up by resource key from the window; a missing
                            // key gives null because of the as cast.
                            _mainView.tc.Style = _mainView.FindResource("TabControlMainWithAddRemoveTabs") as System.Windows.Style;
                            _mainView.tc.SetDragDropGongSolutions(_tabsDragDropHandler);
                        }
                        else
                        {
                            _mainView.tc.Style = _mainView.FindResource("TabControlMainStyle") as System.Windows.Style;
                            _mainView.tc.RemoveDragDrop();
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Created lazily in Node_SelectionChanged.
        /// </summary>
        private AdvancedConfigTabsDragDrip _tabsDragDropHandler;
        /// <summary>
        /// Set in InitTabs only when the sheathing trimming node is visible; otherwise it stays
        /// null.
        /// </summary>
        private SheathingTrimmingTreeNodeBuilder _sheathingTrimmingTabsProvider;

        /// <summary>
        /// Adds a copy of the clicked tab's siding configuration. The list holds at most 10: at 10
        /// nothing happens. The copy is an XML clone, so it starts with the source tab's values; a
        /// null clone adds nothing. The new tab gets fresh filter view models, is added to the node
        /// shown in the window, and becomes the selected tab. Any exception is caught and ignored.
        /// </summary>
        public void AddSidingNailingConfigTab(TreeViewTabProviderWithAddRemove rule)
        {
            try
            {
                if (_sas.SidingNailingSettings.Count < 10)
                {
                    var cl = ObjectCopier.CloneXML(rule.Data as SidingNailingConfig);
                    if (cl != null)
                    {
                        _sas.SidingNailingSettings.Add(cl);
                        var tabProvider = ConstructSidingNailingConfigTabProvider(cl);
                        (_mainView.NodeData as TreeViewNodeProvider).TabsProvider.Add(tabProvider);
                        // ItemsSource is assigned again after the add, and the new tab is then
                        // selected by reference.
                        _mainView.tc.ItemsSource = (_mainView.NodeData as TreeViewNodeProvider).TabsProvider;
                        _mainView.tc.SelectedItem = tabProvider;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the clicked tab and its configuration unless only one remains. The index is read
        /// before removal so the previous neighbour can be selected: removing index 2 selects 1,
        /// while removing index 0 selects the new index 0, the tab that moved up.
        /// </summary>
        public void RemoveSidingNailingConfigTab(TreeViewTabProviderWithAddRemove rule)
        {
            try
            {
                if (_sas.SidingNailingSettings.Count > 1)
                {
                    _sas.SidingNailingSettings.Remove(rule.Data as SidingNailingConfig);
                    var index = (_mainView.NodeData as TreeViewNodeProvider).TabsProvider.IndexOf(rule);
                    (_mainView.NodeData as TreeViewNodeProvider).TabsProvider.Remove(rule);
                    _mainView.tc.ItemsSource = (_mainView.NodeData as TreeViewNodeProvider).TabsProvider;
                    _mainView.tc.SelectedIndex = index > 0 ? index - 1 : index;
                }
            }
            catch { }
        }

        /// <summary>
        /// Secondary frame version of AddSidingNailingConfigTab, with the same cap of 10
        /// configurations and the same XML-clone copy of the clicked tab's data.
        /// </summary>
        public void AddSecondaryFrameConfigTab(TreeViewTabProviderWithAddRemove rule)
        {
            try
            {
                if (_sas.SecondaryFramingConfig.Configurations.Count < 10)
                {
                    var cl = ObjectCopier.CloneXML(rule.Data as SecondaryFrameConfiguration);
                    if (cl != null)
                    {
                        _sas.SecondaryFramingConfig.Configurations.Add(cl);
                        var tabProvider = ConstructSecondaryFrameConfigTabProvider(cl);
                        (_mainView.NodeData as TreeViewNodeProvider).TabsProvider.Add(tabProvider);
                        _mainView.tc.ItemsSource = (_mainView.NodeData as TreeViewNodeProvider).TabsProvider;
                        _mainView.tc.SelectedItem = tabProvider;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Secondary frame version of RemoveSidingNailingConfigTab; it keeps at least one
        /// configuration and selects the previous tab after removal.
        /// </summary>
        public void RemoveSecondaryFrameConfigTab(TreeViewTabProviderWithAddRemove rule)
        {
            try
            {
                if (_sas.SecondaryFramingConfig.Configurations.Count > 1)
                {
                    _sas.SecondaryFramingConfig.Configurations.Remove(rule.Data as SecondaryFrameConfiguration);
                    var index = (_mainView.NodeData as TreeViewNodeProvider).TabsProvider.IndexOf(rule);
                    (_mainView.NodeData as TreeViewNodeProvider).TabsProvider.Remove(rule);
                    _mainView.tc.ItemsSource = (_mainView.NodeData as TreeViewNodeProvider).TabsProvider;
                    _mainView.tc.SelectedIndex = index > 0 ? index - 1 : index;
                }
            }
            catch { }
        }
    }
}

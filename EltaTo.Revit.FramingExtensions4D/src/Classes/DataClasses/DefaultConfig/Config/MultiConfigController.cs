/*
 * Fills a combo box with saved framing configurations and sets the state of the buttons around it,
 * filtered by configuration type and structural material. The constructor hands its
 * RefreshControls method back through the ref delegate so the caller can re-filter later, then
 * runs a first refresh. Each refresh reloads the cached configuration repository into Configs and
 * picks a selection. It then records the selected configuration and the global lock flag, and
 * rebuilds the door, window, system-opening and join choice lists on matching configurations for
 * both bearing kinds. The range objects it fills receive callbacks into this controller, for
 * refreshing and for closing the window that holds the save button.
 */
#region Namespaces

using EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

/// <summary>
/// Keeps per-instance filter state (configuration type and material) that every refresh reads, so
/// RefreshControls can change one filter and keep the other.
/// </summary>
public class MultiConfigController : MultiConfigControllerBase<FrameConfigurationInfo>, IMultiConfigController {
    /// <summary>
    /// Set from the combo box selection at the end of each successful refresh. Save As clones it,
    /// and an empty filtered list uses it to decide the button states.
    /// </summary>
    private FrameConfigurationInfo _lastUsedConfiguration;
    /// <summary>
    /// The ref parameter is overwritten first, so the caller's delegate targets this instance even
    /// if a later step throws.
    /// </summary>
    public MultiConfigController(Document doc, ComboBox cb, Button save, Button saveAs, Button rename, Button delete, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, ref Action<ConfigurationType, StructuralMaterialType> refreshControls) : base(cb, saveAs, save, rename, delete, beamCache, globalDetails, doc) {
        refreshControls = RefreshControls;
        var currentDefaultFrame = DefaultConfigurationName.GetCurrentConfig();
        DefaultConfig = DefaultConfigurationName.GetConfig().ConfigurationName;
        var ct = currentDefaultFrame.DefaultCommonFramingSettings.ConfigType;
        // The filter model receives the default configuration name and the stored type, and its
        // result, not the stored type, becomes the first type filter.
        ct = FrameConfigurationsFilterVm.Get().Model.Apply(DefaultConfig, ct);
        RefreshControls(ct, GLOBAL_STATE.GetCurrentStructuralMaterialType());
    }

    public string ActiveConfigName { get; set; }

    /// <summary>
    /// NONE and Undefined mean "keep the current filter". For example,
    /// RefreshControls(ConfigurationType.NONE, StructuralMaterialType.Concrete) changes only the
    /// material and then reloads. Any exception is discarded, leaving the controls as far as the
    /// steps got.
    /// </summary>
    public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = StructuralMaterialType.Undefined) {
        try {
            if (ct != ConfigurationType.NONE) {
                filterByConfigurationType = ct;
            }

            if (mt != StructuralMaterialType.Undefined) {
                _filterByMateral = mt;
            }
            // The list and selection are rebuilt before the configuration controls are set.
            SetSavedConfiguration();
                SetConfigurationControls();
                
        } catch (Exception) {}
    }

    private void SetSavedConfiguration() {
        try {
            // The binding is cleared before GetSavedConfigurations replaces Configs, so the combo
            // box is not bound to the old list while a new one is built.
            var cb = _comboBoxSavedConfiguration;
            cb.ItemsSource = null;
            GetSavedConfigurations();

            // Count is zero only when the placeholder entry is disabled and nothing matches, or
            // when loading failed before the placeholder was added. With a previous selection
            // known, only Save As stays enabled, which lets SaveAsClickedOnNoConfiguration re-save
            // it under the current type.
            if (Configs != null && Configs.Count == 0 && _lastUsedConfiguration != null) {
                _buttonDelete.IsEnabled = false;
                _buttonRename.IsEnabled = false;
                _buttonSave.IsEnabled = false;
                _buttonSaveAs.IsEnabled = true;
            }
            if (Configs != null) {
                cb.ItemsSource = Configs;
                cb.DisplayMemberPath = "ConfigurationName";

                #region Existing Configs as per Selection

                FrameConfigurationInfo toChange = null;
                // Selection order: the default configuration name, if it is found and valid; then
                // ActiveConfigName; then the first item whose name differs from the localized
                // placeholder caption; then index 0.
                if (!string.IsNullOrWhiteSpace(DefaultConfig))
                {
                    toChange = Configs.Find(x => x.ConfigurationName == DefaultConfig);
                        
                }

                if (toChange != null && toChange.IsValid) {
                    try {
                        cb.SelectedItem = toChange;
                    } catch {
                        var conf = Configs.FirstOrDefault(x => x.ConfigurationName != Localization.GetString("globalCaptionPleaseSelectConfiguration"));
                        if (conf != null) {
                            cb.SelectedItem = conf;
                        }
                    }
                } else {
                    var conf = Configs.FirstOrDefault(x => x.ConfigurationName == ActiveConfigName);
                    if (conf == null) {
                        conf = Configs.FirstOrDefault(x => x.ConfigurationName != Localization.GetString("globalCaptionPleaseSelectConfiguration"));
                    }

                    if (conf != null) {
                        cb.SelectedItem = conf;
                    } else {
                        cb.SelectedIndex = 0;
                    }
                }

                #endregion

                if (cb.SelectedIndex < 0) {
                    cb.SelectedIndex = 0;
                }
                    
                try {
                    // The lock flag follows the selected configuration's predefined flag. If
                    // nothing is selected or the lookup throws, the flag keeps its previous value.
                    _lastUsedConfiguration = GetCurrentlySelectedConfiguration();
                    if (_lastUsedConfiguration != null) {
                        GLOBAL_STATE.IS_LOCKED_CONFIG = _lastUsedConfiguration.IsPedefinedConfig;
                    }
                } catch{}
                // Every entry in Configs has the current type filter, including the placeholder,
                // which is given it explicitly. So of these seven types, only the one equal to the
                // filter finds configurations, and if the filter is none of them, both passes do
                // nothing.
                var opt = ConfigurationType.Wood;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                opt = ConfigurationType.SecondaryFrame;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                opt = ConfigurationType.Siding;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                opt = ConfigurationType.VerticalSiding;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                opt = ConfigurationType.WoodLog;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                opt = ConfigurationType.WoodNailer;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                opt = ConfigurationType.Batting;
                FillRefreshOpeningRangeConfigurationsNonBearing(opt);
                    
                opt = ConfigurationType.Wood;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
                opt = ConfigurationType.SecondaryFrame;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
                opt = ConfigurationType.Siding;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
                opt = ConfigurationType.VerticalSiding;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
                opt = ConfigurationType.WoodLog;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
                opt = ConfigurationType.WoodNailer;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
                opt = ConfigurationType.Batting;
                FillRefreshOpeningRangeConfigurationsBearing(opt);
            }
        } catch (Exception exc) {}
    }


    /// <summary>
    /// Rebuilds Configs from the cached repository. It keeps entries whose type equals the current
    /// filter and passes the material check. It marks each as valid or not against the document's
    /// types, sorts by name and reinitialises material data.
    /// </summary>
    void GetSavedConfigurations() {
        try {
            Configs = new List<FrameConfigurationInfo>();
            var folder = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
            // The placeholder is built with settings carrying the current type, so type
            // comparisons elsewhere treat it like a real entry.
            if (!GLOBAL_SETTINGS.DISABLE_SELECT_CONFIGURATION_CONFIG) {
                var selectConfigForUser = new FrameConfigurationInfo("Select Configuration");
                selectConfigForUser.DefaultCommonFramingSettings = new CommonFramingSettings();
                selectConfigForUser.DefaultCommonFramingSettings.ConfigType = filterByConfigurationType;
                Configs.Add(selectConfigForUser);    
            }
            
            var files = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations;
            
            foreach (var file in files) {
                try {
                    var config = file.Item;
                    if (config != null && config.DefaultCommonFramingSettings.ConfigType == filterByConfigurationType && FlterByMaterial(config)) {
                        config.IsValid = config.IsAllTypesValid(_doc, beamCache, globalDetails);
                        // Only configurations with a folder of the same name under the repository
                        // path are listed. Cached entries without one are dropped.
                        if (Directory.Exists(Path.Combine(folder, config.ConfigurationName))) {
                            
                            try {
                                // A failed compatibility fix does not drop the configuration.
                                config.DefaultWallFrame.ToolsSettings.CheckAndFixToolSettingsCompatability();
                            } catch{}
                            Configs.Add(config);
                        }
                    }
                } catch {}
            }

            GC.Collect();
        } catch {}
        
        // The placeholder is sorted by name with the rest, so it is not necessarily first. This is
        // why the selection logic searches by name rather than position.
        Configs = Configs.OrderBy(x => x.ConfigurationName).ToList();

        try {
            foreach (var config in Configs) {
                FrameConfigurationInfo.ReInitMaterialClass(config);
            }
        } catch {}
    }

    private bool FlterByMaterial(FrameConfigurationInfo config) {
        return true;
    }
    /// <summary>
    /// Static variant that deserializes every file in a folder, or in the repository path when
    /// USE_LIBRARY is set. It applies no type filter, folder check or sorting. Unreadable files are
    /// skipped. If the listing fails, only the placeholder (when enabled) is returned, and null
    /// comes back only when an outer step throws.
    /// </summary>
    public static List<FrameConfigurationInfo> GetSavedConfigurations(string folder, Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails) {
        try {
            var configs = new List<FrameConfigurationInfo>();

            string strFolder = ApplicationData.GetFileName(Path.Combine(folder), ApplicationData.FileExistsAction.Cancell);
            if (FrameConfigurationInfo.USE_LIBRARY) {
                strFolder = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
            }

            string[] files = null;
            try {
                files = Directory.GetFiles(strFolder);
            } catch {}

            if (!GLOBAL_SETTINGS.DISABLE_SELECT_CONFIGURATION_CONFIG) {
                var selectConfigForUser = new FrameConfigurationInfo("Select Configuration");
                configs.Add(selectConfigForUser);
            }

            if (files != null) {
                foreach (var file in files) {
                    try {
                        var config = FrameConfigurationInfo.Deserialize(file);
                        if (config != null) {
                            config.IsValid = config.IsAllTypesValid(doc, beamCache, globalDetails);
                            configs.Add(config);
                        }
                    } catch {}
                }
            }

            GC.Collect();
            return configs;
        } catch (Exception) {}

        return null;
    }
    /// <summary>
    /// Also handed to the non-bearing ranges in Set as their refresh callback.
    /// </summary>
    void FillRefreshOpeningRangeConfigurationsNonBearing(ConfigurationType ct) { 
        var opt = BearingType.NonBearing;
        FillRefreshOpeningRangeConfigurations(ct, opt);
    }

    /// <summary>
    /// Applies the three opening lists and the two join lists to the five range collections of one
    /// configuration, passing the same configuration data to all of them.
    /// </summary>
    void Set(FrameConfigurationInfo framingConfig, List<GuidAndName> door, FrameConfigurationData confData, List<GuidAndName> systemOp, List<GuidAndName> window, List<GuidAndName> windowWindowJoins, List<GuidAndName> doorWindoJoins) {
        
        Set(framingConfig.DoorOpeningsRanges, door, confData);
        Set(framingConfig.SystemOpeningsRanges, systemOp, confData);
        Set(framingConfig.WindowOpeningsRanges, window, confData);

        Set(framingConfig.WindowWindowJoinRanges, windowWindowJoins, confData);
        Set(framingConfig.DoorWindowJoinRanges, doorWindoJoins, confData);
    }

    void FillRefreshOpeningRangeConfigurationsBearing(ConfigurationType ct) {
        var opt = BearingType.Bearing;
        FillRefreshOpeningRangeConfigurations(ct, opt);
    }
    /// <summary>
    /// Called once per type and bearing kind from SetSavedConfiguration, and through the range
    /// callbacks set in Set. It touches only configurations of the given type.
    /// </summary>
    void FillRefreshOpeningRangeConfigurations(ConfigurationType ct, BearingType bearingType) {
        try {
            foreach (var framingConfig in Configs) {
                if (framingConfig.DefaultCommonFramingSettings.ConfigType == ct) {
                    FillRefreshOpeningRangeConfigurations(ct, bearingType, framingConfig);
                }
            }

            
        } catch {}
    }

    /// <summary>
    /// Builds the choice lists for one configuration and bearing kind. Opening configs come from
    /// the dimensioning configs and are split by opening type. Join configs are looked up
    /// separately for window-to-window and door-to-window data.
    /// </summary>
    public void FillRefreshOpeningRangeConfigurations(ConfigurationType ct, BearingType bearingType, FrameConfigurationInfo framingConfig) {
        var confData = CommonOpeningConfigurationManager.GetFrameConfigurationDataForOpeningRanges(framingConfig, ct, bearingType, OpeningOpeningJoinType.WindowToWindow);
        var jc_openings = CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confData, _filterByMateral, beamCache,
            framingConfig != null ? ElementBlockUtils.GetStudBlock(framingConfig) : null);

        var windowWindowJoinConfigs = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, _filterByMateral, beamCache);
        var confDataForDoorWindowJoin = CommonOpeningConfigurationManager.GetFrameConfigurationDataForOpeningRanges(framingConfig, ct, bearingType, OpeningOpeningJoinType.DoorToWindow);
        var doorWindowJoinConfigs = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataForDoorWindowJoin, _filterByMateral, beamCache);
        var windowWindoJoinConfigsGuidAndName = windowWindowJoinConfigs.Select(x =>  new GuidAndName(x.GUID, x.ConfigurationName)).ToList();
        var doorWindowJoinConfigsGuidAndName = doorWindowJoinConfigs.Select(x =>  new GuidAndName(x.GUID, x.ConfigurationName)).ToList();
        var door = new List<GuidAndName>();
        var window = new List<GuidAndName>();
        var systemOp = new List<GuidAndName>();
        // Each list takes only its own opening type. For example, two doors and one window give
        // door [A, B], window [C] and an empty system-opening list, and the None entry is added to
        // each below.
        jc_openings.Where(x => x.OpeningType == WallOpeningType.Door).ToList().ForEach(x => {

            door.Add(new GuidAndName(x.GUID, x.ConfigurationName));
        });
        jc_openings.Where(x => x.OpeningType == WallOpeningType.SystemOpening).ToList().ForEach(x => {
            systemOp.Add(new GuidAndName(x.GUID, x.ConfigurationName));
        });
        jc_openings.Where(x => x.OpeningType == WallOpeningType.Window).ToList().ForEach(x => {
            window.Add(new GuidAndName(x.GUID, x.ConfigurationName));
        });

        door = AddNoneItem(door);
        window = AddNoneItem(window);
        systemOp = AddNoneItem(systemOp);

        // With no join configs found, InitAndAddDefault may create one, add it to this list and
        // point the first range at it, before None is added.
        if (!windowWindoJoinConfigsGuidAndName.Any()) {
            InitAndAddDefault(bearingType, framingConfig, confData, windowWindoJoinConfigsGuidAndName, framingConfig.WindowWindowJoinRanges, _filterByMateral);   
                
        }
        if (!doorWindowJoinConfigsGuidAndName.Any()) {
            InitAndAddDefault(bearingType, framingConfig, confDataForDoorWindowJoin, doorWindowJoinConfigsGuidAndName, framingConfig.DoorWindowJoinRanges, _filterByMateral);    
        }
        
        windowWindoJoinConfigsGuidAndName = AddNoneItem(windowWindoJoinConfigsGuidAndName);
        doorWindowJoinConfigsGuidAndName = AddNoneItem(doorWindowJoinConfigsGuidAndName);
        Set(framingConfig, door, confData, systemOp, window, windowWindoJoinConfigsGuidAndName, doorWindowJoinConfigsGuidAndName);
    }

    /// <summary>
    /// Does nothing if no default join config is returned. Otherwise it adds that config to the
    /// list, assigns it to the first range of the bearing or non-bearing set, and persists the
    /// configuration only when it is valid. If the chosen range set is empty, First() throws, and
    /// that is swallowed after the item was already added.
    /// </summary>
    private static
        void InitAndAddDefault(BearingType bearingType, FrameConfigurationInfo framingConfig, FrameConfigurationData confData,
            List<GuidAndName> windowWindoJoinConfigsGuidAndName, OpeningConfigurationRanges ranges, StructuralMaterialType mt) {
        var jc = JoinedOpeningConfig.InitAndPersistWhenEmpty(framingConfig, confData, mt);
        if (jc != null) {
            var item = new GuidAndName(jc.GUID, jc.ConfigurationName);
            windowWindoJoinConfigsGuidAndName.Add(item);
            try {
                if (bearingType == BearingType.Bearing) {
                    ranges.BearingWalls.Ranges.First().ConfigurationGUID = item;        
                } else {
                    ranges.NonBearingWalls.Ranges.First().ConfigurationGUID = item;        
                }

                if (framingConfig.IsValid) {
                    WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(framingConfig);
                }
            } catch{}
        }
    }

    /// <summary>
    /// Appends the None entry and returns a new list sorted by name. Callers must use the returned
    /// list, and the argument itself is left with None appended at its end.
    /// </summary>
    private static List<GuidAndName> AddNoneItem(List<GuidAndName> door) {
        door.Add(CobnfigurationFromToItem.GetNoneConfig());
        door = door.OrderBy(x => x.Name).ToList();
        return door;
    }

    /// <summary>
    /// Both the bearing and the non-bearing sets receive the type, the callbacks and the
    /// configuration data. Templates go only to the side named by confData.BearingTypeOf, and
    /// afterwards both sides refresh.
    /// </summary>
    void Set(OpeningConfigurationRanges r, List<GuidAndName> t, FrameConfigurationData confData) {
        try {
            r.BearingWalls.CT = confData.CT;
            r.NonBearingWalls.CT = confData.CT;
            r.BearingWalls.RefreshhOpeningRangeConfigurations = new WeakAction<ConfigurationType>(FillRefreshOpeningRangeConfigurationsBearing);
            r.NonBearingWalls.RefreshhOpeningRangeConfigurations = new WeakAction<ConfigurationType>(FillRefreshOpeningRangeConfigurationsNonBearing);
            // Closes the window that contains the save button, if there is one.
            r.BearingWalls.CloseParentFormAction = new WeakAction(() => {
                Window.GetWindow(_buttonSave)?.Close();
            });
            r.NonBearingWalls.CloseParentFormAction = new WeakAction(() => {
                Window.GetWindow(_buttonSave)?.Close();
            });
            r.BearingWalls.ConfData = confData;
            r.NonBearingWalls.ConfData = confData;

            if (confData.BearingTypeOf == BearingType.Bearing) {
                foreach (var range in r.BearingWalls.Ranges) {
                    range.SetAllTemplates(t);
                }
            } else {
                foreach (var range in r.NonBearingWalls.Ranges) {
                    range.SetAllTemplates(t);
                }
            }

            r.BearingWalls.Refresh();
            r.NonBearingWalls.Refresh();
        } catch{}
    }

    /// <summary>
    /// Returns null if no configuration was ever selected. Otherwise it returns the CloneXML result
    /// of the last selection, with its type set to the current filter.
    /// </summary>
    public FrameConfigurationInfo SaveAsClickedOnNoConfiguration() {
        FrameConfigurationInfo config = null;
        if (_lastUsedConfiguration != null) {
            config = _lastUsedConfiguration.CloneXML();
            config.DefaultCommonFramingSettings.ConfigType = filterByConfigurationType;
        }
        return config;
    }
    
    /// <summary>
    /// Returns the list built by the last refresh. Each refresh assigns a new list, so a reference
    /// kept by the caller goes stale.
    /// </summary>
    public List<FrameConfigurationInfo> GetConfigs() {
        return Configs;
    }
}

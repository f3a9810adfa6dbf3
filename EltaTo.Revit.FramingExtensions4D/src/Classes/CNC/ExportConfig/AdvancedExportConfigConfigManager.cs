/*
 * Lets the user pick, save, save as, rename and delete advanced CNC export presets that are kept
 * as files in a configurations folder, using a combo box and menu items of a tree configuration
 * window. The manager loads presets through a repository, selects the stored default, and binds a
 * new tree-window view model each time the selection changes. Before any save, edits held in the
 * filter, user-attribute and nesting view models are copied back into the selected preset object,
 * so Persist writes what the window shows. A _refresh flag lets Reload swap the list and reselect
 * an item without rebinding the window. Two helper classes carry the visibility flags that shape
 * the tree, including a rule that hides some sheathing nailing items by saw type and frame
 * material, and the filter view models shared by every preset.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Utilities;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static EltaTo.CollectionExtensions.CollectionExtensions;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using Autodesk.Revit.DB.Structure;
using EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{

    /// <summary>
    /// Sits between the tree configuration window and the preset repository. The combo box items
    /// are AdvancedConfigVM objects, and the selected one is the preset that is edited, saved and
    /// bound to the window. The constructor attaches all handlers to the window's controls.
    /// </summary>
    public class AdvancedExportConfigConfigManager : ConfigManagerBase, Repository.Configuration.IConfigManagerVM<AdvancedConfigTreeWindowVM>
    {
        DocumentContainer _docH = null;
        AdvancedConfigRepository _repository = null;
        AdvancedExportSettingsVisibility _advancedExportSettingsVisibilitySettings;
        AdvancedExportSettingsFiltersVms _advancedExportSettingsFiltersVms = null;
        /// <summary>
        /// The view model currently bound to the window. RefreshControls detaches its handlers
        /// before replacing it.
        /// </summary>
        AdvancedConfigTreeWindowVM _currentConfigVm = null;
        /// <summary>
        /// Builds the repository from the folder path, fills the combo box, selects a preset and
        /// binds it. Selection order: the repository's default preset first; otherwise the only
        /// item, if exactly one is listed; otherwise nothing is selected. Setting the selection
        /// here already fires ComboBox_SelectionChanged, because that handler is attached before
        /// the list is filled.
        /// </summary>
        public AdvancedExportConfigConfigManager(TreeConfigMainWindow form, DocumentContainer docH, string configurationsDirectory, AdvancedExportSettingsFiltersVms advancedExportSettingsFiltersVms, AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings) : base(docH.Doc, form)
        {
            _docH = docH;
            _advancedExportSettingsFiltersVms = advancedExportSettingsFiltersVms;
            _advancedExportSettingsVisibilitySettings = advancedExportSettingsVisibilitySettings;

            PathToConfigs = AdvancedConfigVM.GetPath(configurationsDirectory);
            _repository = new AdvancedConfigRepository(PathToConfigs);

            var classifiedCfgs = _repository.GetConfigBaseInfo();
            DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            this.CbConfigs = Window.cbConfigsA;
            Window.TreeConfigSaveAsMenuItem.Click += btSaveAsA_Click;
            Window.TreeConfigDeleteMenuItem.Click += btDelete_Click;
            Window.TreeConfigRenameMenuItem.Click += btRename_Click;
            Window.btSaveA.Click += btSave_Click;
            this.CbConfigs.SelectionChanged += ComboBox_SelectionChanged;

            // Used only when the repository holds no presets. The placeholder is written to disk
            // and listed, so the combo box is not empty. The save handlers check this placeholder
            // name and send Save to Save As.
            if (_repository.Configurations.Count() == 0)
            {
                var v = new AdvancedConfigVM();
                v.ConfigurationName = "-- Select Configuration --";
                v.Persist("SelectConfiguration", PathToConfigs);
                classifiedCfgs.Add(v);
            }

            // Each listed preset goes through the visibility rules before it is shown, so
            // stagger-at-split sheathing nailing items are hidden when the saw type and frame
            // material do not match.
            foreach (var item in classifiedCfgs)
            {

                advancedExportSettingsVisibilitySettings.ManageConfigurationItems(item);
            }

            CbConfigs.ItemsSource = classifiedCfgs;
            CbConfigs.DisplayMemberPath = "ConfigurationName";

            var defaultConfig = _repository.GetDefaultConfig();
            if (defaultConfig != null && defaultConfig.Item != null)
            {
                this.CbConfigs.SelectedItem = defaultConfig.Item;
            }
            else if (this.CbConfigs.Items != null && this.CbConfigs.Items.Count == 1)
            {
                this.CbConfigs.SelectedIndex = 0;
            }

            // Binds the window once more at the end, which also covers the case where no item was
            // selected and no selection event fired.
            RefreshControls();
        }

        /// <summary>
        /// When false, ComboBox_SelectionChanged skips RefreshControls. Reload clears it only
        /// around its own ItemsSource swap and reselection, and sets it back to true right after
        /// each.
        /// </summary>
        bool _refresh = true;

        #region Events

        /// <summary>
        /// Deletes the file of the selected preset by its name and reloads the list. With nothing
        /// selected, nothing happens. Any exception is swallowed, so the window stays open.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var cfg = this.CbConfigs.SelectedItem as AdvancedConfigVM;
                if (cfg != null)
                {
                    this.DeleteFile(cfg.ConfigurationName);
                    Reload();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the selected preset, with the window's filter edits gathered into it, under the
        /// name typed in the dialog. The dialog starts with the current name, or with "Advanced
        /// Configuration" when the placeholder is selected. Cancel changes nothing. A name that
        /// fails the file name check, or equals the placeholder name, is ignored without a message.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string newName = null;
                var CurCfg = GetSelectedConfigAndSetFilters();
                if (CurCfg != null)
                {

                    GetValue nameDialog = new GetValue(false);
                    nameDialog.Title = Window.TreeConfigSaveAsMenuItem.Content.ToString();
                    nameDialog.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    if (CurCfg.ConfigurationName != "-- Select Configuration --")
                    {
                        nameDialog.tbValue.Text = CurCfg.ConfigurationName;
                    }
                    else
                    {
                        nameDialog.tbValue.Text = "Advanced Configuration";
                    }
                    nameDialog.Owner = Window;
                    nameDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    var dialogResult = nameDialog.ShowDialog();
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        newName = nameDialog.tbValue.Text;
                        if (EltaTo.Revit.Extentions.Utilities.FileNameUtils.IsFileNameValid(newName, true) && newName != "-- Select Configuration --")
                        {
                            // If writing fails, a message is shown and the list is not reloaded,
                            // so the selection stays on the source preset.
                            if (!CurCfg.Persist(newName, PathToConfigs))
                            {
                                System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                                return;
                            }
                            // The copy is read back from disk, then given its name, a fresh GUID
                            // and the user-preset flag, and written again. Without this it would
                            // keep the source's GUID and predefined status. Save As on a
                            // predefined preset therefore yields a preset whose Delete item
                            // RefreshControls enables.
                            var newCfg = AdvancedConfigVM.Get(newName, PathToConfigs);
                            if (newCfg != null)
                            {
                                newCfg.ConfigurationName = newName;
                                newCfg.GUID = Guid.NewGuid().ToString();
                                newCfg.IsPedefinedConfig = false;
                                newCfg.Persist("", PathToConfigs);
                            }

                            // Making the new name the default before Reload makes Reload select
                            // the copy instead of the source.
                            DefaultConfigName = newName;
                            Reload();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The old name is kept until the preset is saved under the new one, so the old file can be
        /// deleted after that save; a failed save keeps the old name and file.
        /// </summary>
        void btRename_Click(object sender, RoutedEventArgs e)
        {
            // Filters are gathered first, so the file written under the new name also holds the
            // window's current edits.
            var CurCfg = GetSelectedConfigAndSetFilters();
            if (CurCfg != null)
            {
                string newName = null;
                GetValue nameDialog = new GetValue(false);
                nameDialog.Title = Window.TreeConfigRenameMenuItem.Content.ToString();
                nameDialog.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                nameDialog.tbValue.Text = CurCfg.ConfigurationName;
                nameDialog.Owner = Window;
                nameDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // The names of all other presets are passed as reserved. The current name is left
                // out, so keeping it is allowed. If the repository's list is null, ReservedNames
                // is null.
                nameDialog.ReservedNames = _repository.Configurations?.Select(x => x.Item.ConfigurationName).Where(x => x != CurCfg.ConfigurationName).ToList();
                var dialogResult = nameDialog.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    newName = nameDialog.tbValue.Text;
                    if (EltaTo.Revit.Extentions.Utilities.FileNameUtils.IsFileNameValid(newName, true))
                    {
                        // The preset is persisted under the new name first, and the old file is
                        // deleted only after that save succeeded. If the name is unchanged, the
                        // file is simply rewritten.
                        string oldName = CurCfg.ConfigurationName;
                        CurCfg.ConfigurationName = newName;
                        if (!CurCfg.Persist("", PathToConfigs))
                        {
                            CurCfg.ConfigurationName = oldName;
                            return;
                        }
                        // The comparison ignores case. Renaming "Frame" to "FRAME" therefore does
                        // not delete the old file; on a file system that ignores case, that is the
                        // same file just written.
                        if (!string.Equals(oldName, newName, StringComparison.OrdinalIgnoreCase))
                        {
                            this.DeleteFile(oldName);
                        }
                        // Setting the default name makes Reload find and select the renamed entry.
                        DefaultConfigName = newName;
                        Reload(false);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selected preset, with its gathered filter edits, under its own name. When the
        /// placeholder is selected, it goes to Save As instead of overwriting the placeholder. A
        /// failed write shows a message; other exceptions are swallowed.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AdvancedConfigVM cfg = GetSelectedConfigAndSetFilters();

                if (cfg != null)
                {
                    if (cfg.ConfigurationName != "-- Select Configuration --")
                    {
                        if (!cfg.Persist("", PathToConfigs))
                        {
                            System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                        }
                    }
                    else
                    {
                        btSaveAsA_Click(sender, e);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Copies the state of each filter view model in the selected preset back into its rule
        /// objects, converts the user attribute view models back, and rebuilds the nesting settings
        /// from their view model. Every save handler calls this before Persist, because the window
        /// edits the view models rather than the rule objects. Returns null when nothing is
        /// selected. A section whose holder is null is skipped.
        /// </summary>
        private AdvancedConfigVM GetSelectedConfigAndSetFilters()
        {
            var cfg = this.CbConfigs.SelectedItem as AdvancedConfigVM;

            if (cfg?.SidingNailingSettings != null)
            {
                foreach (var item in cfg.SidingNailingSettings)
                {
                    // Each siding nailing entry keeps its own rules and view model, so each one is
                    // converted separately.
                    item.FilterRules = CollectCurrentFiltersFromVm(item.FilterRules, item.FilteringVM);
                }

            }

            if (cfg?.MainFrameConfig?.Filters != null)
            {
                cfg.MainFrameConfig.Filters.RotatedPlatesNailingFilterRules = CollectCurrentFiltersFromVm(
                    cfg.MainFrameConfig.Filters.RotatedPlatesNailingFilterRules,
                    cfg.MainFrameConfig.Filters.RotatedPlatesNailingFiltersVm);
            }

            if (cfg?.MainFrameConfig?.Filters != null)
            {
                cfg.MainFrameConfig.Filters.RotatedPlatesStudsNailingFilterRules = CollectCurrentFiltersFromVm(
                    cfg.MainFrameConfig.Filters.RotatedPlatesStudsNailingFilterRules,
                    cfg.MainFrameConfig.Filters.RotatedPlatesStudsNailingFiltersVm);
            }

            if (cfg?.MainFrameConfig?.BottomPlatesNailingSettings?.StudsFilter != null)
            {
                cfg.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRules = CollectCurrentFiltersFromVm(
                    cfg.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRules,
                    cfg.MainFrameConfig.BottomPlatesNailingSettings.StudsFilter.FilterRulesVm);
            }

            if (cfg?.MainFrameConfig?.TopPlatesNailingSettings?.StudsFilter != null)
            {
                cfg.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRules = CollectCurrentFiltersFromVm(
                    cfg.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRules,
                    cfg.MainFrameConfig.TopPlatesNailingSettings.StudsFilter.FilterRulesVm);
            }

            // Each secondary framing entry has both a frame filter and a studs filter, and both
            // are gathered.
            if (cfg?.SecondaryFramingConfig != null && cfg.SecondaryFramingConfig.Configurations.IsNotEmpty())
            {
                foreach (var item in cfg.SecondaryFramingConfig.Configurations)
                {
                    item.FrameFilter.FilterRules = CollectCurrentFiltersFromVm(
                        item.FrameFilter.FilterRules,
                        item.FrameFilter.FilterRulesVm);

                    item.StudsFilter.FilterRules = CollectCurrentFiltersFromVm(
                        item.StudsFilter.FilterRules,
                        item.StudsFilter.FilterRulesVm);
                }
            }

            cfg?.UserAttributesByText?.ConvertViewModelsBack();


            if (cfg?.SheathingNestingConfigVm != null)
            {
                // The nesting settings are replaced wholesale by what the nesting view model
                // reports, not merged with the stored ones.
                cfg.SheathingNestingConfigSettings = cfg.SheathingNestingConfigVm.GetNestingConfig();
            }

            return cfg;
        }

        /// <summary>
        /// The result comes only from converting the view model; the incoming rules are not merged
        /// into it. A null view model yields null, and the caller stores that null in place of its
        /// old rules.
        /// </summary>
        private FilteringRules CollectCurrentFiltersFromVm(FilteringRules filterRules, FilteringBy3ViewModel<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object> filteringVm)
        {
            if (filteringVm == null)
            {
                return null;
            }

            if (filterRules == null)
            {
                filterRules = new FilteringRules();
            }


            filterRules = EltaTo.CommonControls.Filtering.Implementations.Persistance.PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>.Convert(filteringVm);

            return filterRules;
        }

        /// <summary>
        /// Rebuilds the preset list from disk and selects DefaultConfigName again. With refreshForm
        /// false, the ItemsSource swap and the reselection do not rebind the window, so edits that
        /// are still bound stay in place after Rename.
        /// </summary>
        public void Reload(bool refreshForm = true)
        {

            // As in the constructor, an empty repository gets a placeholder entry, but here the
            // entry is only added to the list and not written to disk.
            try
            {
                _repository.ReLoad();
                var classifiedCfgs = _repository.GetConfigBaseInfo();
                if (_repository.Configurations.Count() == 0)
                {
                    var v = new AdvancedConfigVM();
                    v.ConfigurationName = "-- Select Configuration --";
                    classifiedCfgs.Add(v);
                }
                // Swapping ItemsSource can fire SelectionChanged. With refreshForm false, the flag
                // keeps that event from rebinding the window.
                _refresh = refreshForm;
                CbConfigs.ItemsSource = classifiedCfgs;
                _refresh = true;
                CbConfigs.DisplayMemberPath = "ConfigurationName";
                // Errors during reselection are swallowed here, so the RefreshControls step after
                // it still runs.
                try
                {
                    if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                    {
                        var config = classifiedCfgs.Find(x => x.ConfigurationName == DefaultConfigName);
                        if (config != null)
                        {
                            _refresh = refreshForm;
                            this.CbConfigs.SelectedItem = config;
                            _refresh = true;
                        }
                        else
                        {
                            // When DefaultConfigName names no listed preset, the first item is
                            // selected instead. The flag is true at that point, so this selection
                            // rebinds the window through SelectionChanged even when refreshForm is
                            // false.
                            if (this.CbConfigs.Items.Count > 0)
                            {
                                this.CbConfigs.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch
                {

                }

                // Rebinds even when the selection did not change and no event fired, for example
                // when the same preset is reselected.
                if (refreshForm)
                {
                    RefreshControls();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Detaches the handlers of the old view model, then builds and binds a new one for the
        /// selected preset, and attaches the new handlers only after binding. Delete is disabled
        /// for predefined presets and enabled otherwise, including when nothing is selected.
        /// Exceptions are swallowed.
        /// </summary>
        public void RefreshControls()
        {

            try
            {
                _currentConfigVm?.RemoveHandlers();
                _currentConfigVm = GetCurentConfigVM();
                this.Window.BindCurrentConfig(_currentConfigVm);


                var cfg = this.CbConfigs.SelectedItem as AdvancedConfigVM;
                if (cfg != null && cfg.IsPedefinedConfig)
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    Window.TreeConfigDeleteMenuItem.IsEnabled = true;
                }

                _currentConfigVm?.InitHandlers();

            }
            catch
            {

            }
        }

        /// <summary>
        /// Never returns null. When nothing is selected, or an exception occurs, it returns a new
        /// empty AdvancedConfigVM that is not in the combo box list, so the save handlers, which
        /// read SelectedItem, do not write edits made to it.
        /// </summary>
        public AdvancedConfigVM GetCurentConfig()
        {
            try
            {
                var config = this.CbConfigs.SelectedItem as AdvancedConfigVM;
                if (config != null)
                {
                    return config;
                }
            }
            catch
            {
            }

            return new AdvancedConfigVM();

        }

        /// <summary>
        /// Reacts to every selection change, including changes set in code, unless Reload has
        /// cleared _refresh.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_refresh)
                {
                    RefreshControls();
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Stores the selected preset's name in the repository's default info and writes it.
        /// Failures are swallowed.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {

            }
        }


        /// <summary>
        /// Builds a new view model on each call from the current preset, or a blank one, together
        /// with the shared filter view models and visibility flags. RefreshControls binds it and
        /// manages its handlers.
        /// </summary>
        public AdvancedConfigTreeWindowVM GetCurentConfigVM()
        {
            AdvancedConfigTreeWindowVM ret = new AdvancedConfigTreeWindowVM(
                base.Window,
                GetCurentConfig(),
                _advancedExportSettingsFiltersVms,
                _advancedExportSettingsVisibilitySettings);
            return ret;
        }

        /// <summary>
        /// Runs the Save handler with a null sender and null arguments, then stores the current
        /// preset as the default. When the placeholder is selected, the Save As dialog opens first.
        /// Always returns true, whether or not anything was written.
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                btSave_Click(null, null);
                PersistDefault();
            }
            catch
            {
            }

            return true;
        }
        #endregion


    }



    #region AdvancedExportSettingsVisibility
    /// <summary>
    /// Flags handed to each tree-window view model to show or hide nodes and tabs. Most default to
    /// true. The user attribute tabs, a few items and the Add...Tab flags default to false, and the
    /// three BlockedArea flags have no initializer, so they are false too. CncSawType and
    /// FrameMaterial drive ManageConfigurationItems.
    /// </summary>
    public class AdvancedExportSettingsVisibility
    {
        public bool ElementIdentificationTreeNodeVisible { get; set; } = true;
        public bool ElementIdNameConfigTabVisibleWup { get; set; } = true;

        public bool PanelsUserAttributesTabVisible { get; set; } = false;
        public bool ElementsUserAttributesTabVisible { get; set; } = false;
        public bool SheathingUserAttributesTabVisible { get; set; } = false;
        public bool SheetingTrimmingConfigTabBlockedAreaVisible { get; set; } = true;
        public bool SheetingTrimmingCombineLayersVisible { get; set; } = false;
        public bool SidingTrimmingConfigTabSawPositionVisible { get; set; } = false;
        public bool MainFrameTreeNodeVisible { get; set; } = true;
        public bool AdditionalFramesTreeNodeVisible { get; set; } = true;
        public bool MembraneNailingConfigTreeNodeVisible { get; set; } = true;
        public bool InteriorSheatingNailingTreeNodeVisible { get; set; } = true;
        public bool ExteriorSheatingNailingTreeNodeVisible { get; set; } = true;
        public bool SheathingNestingTreeNodeVisible { get; set; } = true;
        public bool SheetingTrimmingConfigTreeNodeVisible { get; set; } = true;
        public bool SheetingTrimmingConfigTabControlCodeVisible { get; set; } = true;
        public bool SheetingTrimmingConfigTabCommandCodeVisible { get; set; } = true;
        public bool SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeVisible { get; set; } = true;
        public bool NailersMarkingConfigTabProviderVisible { get; set; } = true;
        public bool SidingTrimmingConfigTreeNodeVisible { get; set; } = true;
        public bool SidingTrimmingConfigTabControlCodeVisible { get; set; } = true;
        public bool SidingTrimmingConfigTabCommandCodeVisible { get; set; } = true;
        public bool SidingNailingConfigTreeNodeVisible { get; set; } = true;

        public bool BlockedAreaTreeNodeVisible { get; set; }
        public bool BlockedAreaSheathingTabVisible { get; set; }
        public bool BlockedAreaSidingTabVisible { get; set; }
        public bool SheetingTrimmingTreatRoundEdgeHolesAsInnerVisible { get; set; } = true;
        public bool SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisible { get; set; } = true;
        public bool SheetingTrimmingOverlapingRoundHolesCommandTypeVisible { get; set; } = true;
        public bool SheetingTrimmingRoundHolesCommandTypeVisible { get; set; } = true;
        public bool SheetingNominalSheathingWidthVisible { get; set; } = true;
        public bool SidingNailingCommandTypeVisible { get; set; } = true;
        public bool SidingNailingDeviceIndexVisible { get; set; } = true;
        public bool SidingNailingNailsInBlockedAreaVisible { get; set; } = true;
        public bool SheetingTrimmingRectangularHoleTrimOverrideSizeVisible { get; set; } = true;
        public bool AddRotatedPlatesNailingTab { get; set; } = false;
        public bool AddPadsNailingTab { get; set; } = false;
        public bool AddPlatesSettingsTab { get; set; } = false;
        public bool AddBottomPlatesNailingTab { get; set; } = false;
        public bool AddTopPlatesNailingTab { get; set; } = false;

        public CncType CncSawType { get; set; }
        public StructuralMaterialType FrameMaterial { get; set; }

        /// <summary>
        /// Applies the sheathing nailing rule to the exterior and then the interior settings of one
        /// preset. It changes ConfigItemVisible flags inside that preset and returns nothing.
        /// </summary>
        public void ManageConfigurationItems(AdvancedConfigVM advancedConfigVM)
        {
            SetSheathingNailingSettingsVisibilities(advancedConfigVM.SheatingExteriorNailingSettings);
            SetSheathingNailingSettingsVisibilities(advancedConfigVM.SheatingInteriorNailingSettings);
        }

        /// <summary>
        /// Hides an item only when its offset type is StaggerOffsetAtSplit and the machine is not a
        /// SideAndTrim saw with wood framing. For example, SideAndTrim with Wood keeps every item
        /// as it is, while the same saw with any other material hides the stagger items. Items are
        /// never set back to visible here. A null config or item list ends in an exception, which
        /// is caught and ignored.
        /// </summary>
        void SetSheathingNailingSettingsVisibilities(SheatingNailingConfig config)
        {
            try
            {
                foreach (var item in config.ConfigItems)
                {
                    if (CncSawType != CncType.SideAndTrim || FrameMaterial != StructuralMaterialType.Wood)
                    {
                        if (item.NailingOffsetType == NailingLineOffsetType.StaggerOffsetAtSplit)
                        {
                            item.ConfigItemVisible = false;
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
    #endregion
    /// <summary>
    /// Holds the nesting parameters, the available framing filters and six filter view models. The
    /// six view models start as new empty instances rather than null.
    /// </summary>
    public class AdvancedExportSettingsFiltersVms
    {
        public List<IParamInfo> SheathingNestingByMaterialParameters { get; set; }
        public List<IFilterBy<Element, Autodesk.Revit.DB.Parameter, object>> AvailableStructuralFramingFilters { get; set; }

        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> ExteriorSheatingNailersFilteringVm { get; set; } = new FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>();
        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> InteriorSheatingNailersFilteringVm { get; set; } = new FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>();
        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> ExteriorSheatingFilteringVm { get; set; } = new FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>();
        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> InteriorSheatingFilteringVm { get; set; } = new FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>();
        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> RotatedPlatesNailingFilteringVm { get; set; } = new FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>();
        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> RotatedPlatesStudsNailingFilteringVm { get; set; } = new FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>();


        /// <summary>
        /// Passes the factory a new list holding the same filters, so adding to or removing from
        /// the caller's list afterwards does not change the list it received. A null list makes
        /// Select throw ArgumentNullException.
        /// </summary>
        public FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object> ConstructFilteringBy3ViewModel(List<IFilterBy<Element, Autodesk.Revit.DB.Parameter, object>> availableFilters)
        {

            return FilteringBy3ViewModel<Element, Autodesk.Revit.DB.Parameter, object>
                .ConstructFilteringViewModel(availableFilters.Select(x => { return x; }).ToList());
        }
    }
}

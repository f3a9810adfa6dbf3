/*
 * Runs the smart-details configuration window. The constructor builds a configuration repository,
 * either from disk for the configuration type or as an in-memory repository holding one
 * configuration taken from an element, then fills the configurations combo box and wires the
 * category, configuration and group events. A category change loads the repository from that
 * category's subfolder, filters the result by the current group and preselects the default
 * configuration. The _refresh flag keeps the controls from refreshing while the combo box items
 * are being swapped. The default choice is written both to the root configuration folder and to
 * the category subfolder.
 */
using Ac;

using EltaTo.Common.Excecutors.Implementations;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Repository.Common;
using EltaTo.Revit.Extentions.Common.ConfigurationFiles;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Wpf.Extensions.EventsHandlers;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigManagerSettings : DetailsConfigurationManagerBase
    {
        /// <summary>
        /// Replaced whenever ReloadByCategories runs, so it always reflects the currently shown
        /// category folder, or the dummy repository when an element configuration was passed in.
        /// </summary>
        private SmartDetailsConfigurationRepository _repository;

        /// <summary>
        /// Static, so it points at whichever instance assigned it last; the constructor sets it
        /// only when InsertLabel is not null.
        /// </summary>
        public static Func<int, int> GetInsertedElements;
        Label InsertLabel;
        /// <summary>
        /// Set in ReloadByCategories to the configuration named DefaultConfigName, or to the
        /// repository's first configuration if no name matches.
        /// </summary>
        DeserializedObjectFromFile<SmartDetailsConfiguration> defaultCurrent;
        private readonly SmartDetailsConfigurationGroupingByCategoryManager _configurationGroupingByCategoryManager;
        /// <summary>
        /// False while ItemsSource is being replaced, so selection changes caused by the swap do
        /// not call RefreshControls. It starts as false, so changes during construction do not
        /// refresh either.
        /// </summary>
        private bool _refresh;

        public ConfigManagerSettings(
            SmartDetailsConfigurationType configType,
            UIApplication uiApp,
            TreeConfigMainWindow window,
            Document doc,
            bool isUpdate,
            List<SmartDetailHost> selectedElements,
            SmartDetailsConfiguration? externalConfigFromElement = null,
            bool isOneUpdate = false,
            bool canBeModless = true,
            ActionExecutor actionExecutor = null
        ) : base(
            configType,
            uiApp,
            window,
            new DetailsConfigurationControl(),
            isUpdate,
            selectedElements,
            canBeModless,
            actionExecutor
        )
        {
            Window.listBox.Visibility = Visibility.Collapsed;
            Window.listBox.ItemTemplate = null;
            // The handler is weak and unhooks itself through the callback, so the window does not
            // keep this manager alive; on close the rule UI state is persisted.
            Window.Closed += new EventHandler(OnWindowClosing).MakeWeakSpecial(h => Window.Closed -= h);
            Window.Resources.MergedDictionaries.Add(
                            new ResourceDictionary() { Source = new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\View\\SmartConnectionsTabTemplates.xaml", UriKind.RelativeOrAbsolute) }
                        );
            PathToConfigs = GetConfigurationPath(_configType);
            List<SmartDetailsConfiguration> configItems;
            // With an element configuration, the window works on a dummy repository that holds
            // only that configuration. The default group is the name of its first configuration
            // group, or null if any link in that chain is null.
            if (externalConfigFromElement == null)
            {
                _repository = SmartDetailsConfigurationRepositoryFactory.Get(PathToConfigs, doc, _configType);
            }
            else
            {
                _repository = SmartDetailsConfigurationRepository.GetDummyRepository();
                List<DeserializedObjectFromFile<SmartDetailsConfiguration>> config =
                    new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>() { new DeserializedObjectFromFile<SmartDetailsConfiguration>(externalConfigFromElement, null) };
                _repository.DefaultConfigInfo =
                    new DefaultConfigurationNameAndCategoryProvider() { GroupName = externalConfigFromElement?.ConfigurationGroup?.Groups?.FirstOrDefault()?.Name };
                _repository.SetConfigurations(config);
            }

            if (isUpdate)
            {
                InitInsertButton(window);
            }

            // An empty configuration name leaves DefaultConfigName as the base class set it.
            if (_repository.DefaultConfigInfo is not null && _repository.DefaultConfigInfo.ConfigurationName != "")
                DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;

            _configurationsUiControl.cbCategories.Visibility = Visibility.Visible;
            CbConfigs = Window.cbConfigsA;
            _configurationsUiControl.cbCategories.SelectionChanged += cbCategories_SelectionChanged;
            EnableDisableButtons(isOneUpdate);
            CbConfigs.SelectionChanged += cbConfigs_SelectionChanged;
            // In update mode each configuration also gets its side offset set from the gravity
            // point, after its default values are applied.
            configItems = _repository.GetConfigBaseInfo(false);
            foreach (var item in configItems)
            {
                item.SetDefaultValues();
                if (isUpdate)
                {
                    item.SetSideOffsetByGravityPoint();
                }
            }
            // _refresh is still false here, so setting the items does not refresh the controls;
            // RefreshControls is called explicitly at the end of the constructor.
            CbConfigs.ItemsSource = configItems;
            CbConfigs.DisplayMemberPath = nameof(SmartDetailsConfiguration.ConfigurationName);
            _configurationGroupingByCategoryManager = new SmartDetailsConfigurationGroupingByCategoryManager(
                                            Window.gridForCustomControls, CbConfigs, isUpdate, _eventAggregator);
            // The grouping manager starts on the repository's default category and receives the
            // element configuration, which may be null.
            _configurationGroupingByCategoryManager.Init(_repository?.DefaultConfigInfo?.CategoryName, externalConfigFromElement);
            // When the grouping manager publishes a group change, the combo box is refilled with
            // the configurations of the new group.
            _eventAggregator.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Subscribe(CurrentGroupChanged);

            // The filter starts on the default group name saved in the repository, or on null when
            // there is none.
            _filterConfigsByGroupManager =
                new FilterByConfigGroupsManager(ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),
                _eventAggregator, _repository?.DefaultConfigInfo?.GroupName, configType);
            InsertUiControls(Window, isUpdate: isUpdate);
            // In update mode the category combo box is locked, so the repository stays on its
            // current folder.
            if (isUpdate)
            {
                _configurationsUiControl.cbCategories.IsEnabled = false;
            }
            // Lets code that has no reference to this instance report how many elements were
            // inserted.
            if (!(InsertLabel is null)) GetInsertedElements = ChangeInsertedLabelValue;
            btGroups = _configurationsUiControl.GroupsControl.btGrouping;
            CreateJoinIntoSystemConfigrationControls();
            CreateFilterTreeViewControls();
            // Needed because _refresh was false during every selection change above.
            RefreshControls();
            InitializeCommands();
        }

        private void OnWindowClosing(object? sender, EventArgs? e)
        {
            SDRule.UiState.Persist();
        }

        private void CurrentGroupChanged()
        {
            SetAvailableConfigurations(FilterConfigsByGroup());
        }

        /// <summary>
        /// Rebuilds the group filter manager so deleted or added groups show up. If the current
        /// group is gone, or the configuration no longer belongs to it, the filter jumps to the
        /// configuration's first group, or to the Not Assigned item when that group is missing too.
        /// The previously current group is then restored if it is still available, which overrides
        /// the jump. Any exception is swallowed, leaving the old data context in place.
        /// </summary>
        protected override void OnConfigurationGroupSettingsChanged(SmartDetailsConfiguration config)
        {
            try
            {
                var currentGroup = _filterConfigsByGroupManager.CurrentGroup;
                ////rerecate manager to get new configurations groups and not asigned item
                _filterConfigsByGroupManager = new FilterByConfigGroupsManager(ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType),
                 _eventAggregator, _repository?.DefaultConfigInfo?.GroupName, _configType    );
                if (!config.ConfigurationGroup.ContainsGroup(_filterConfigsByGroupManager.CurrentGroup, _filterConfigsByGroupManager.AvailableGroups) ||
                    _filterConfigsByGroupManager.AvailableGroups.All(g => g.Name != _filterConfigsByGroupManager.CurrentGroup.Name))
                {
                    //configuration contains group which(or parent of it) is deleted
                    //so we will jump to first group in configurations groups or not assigned  group
                    var jumpToGroup = config.ConfigurationGroup.Groups.FirstOrDefault();
                    if (jumpToGroup is null || _filterConfigsByGroupManager.AvailableGroups.All(g => g.Name != jumpToGroup.Name))
                    {
                        jumpToGroup = ConfigurationGroupItem.GetNotAssignedItem();
                    }
                    _filterConfigsByGroupManager.CurrentGroup = jumpToGroup;
                }
                // This check uses Contains on the old group object, so restoring the group depends
                // on how the group type defines equality.
                if (_filterConfigsByGroupManager.AvailableGroups.Contains(currentGroup))
                {
                    _filterConfigsByGroupManager.CurrentGroup = currentGroup;
                }
                _filterConfigsByGroupManager.RefreshAvailableGroups();
                // The data context is reassigned because the old manager instance was replaced
                // above.
                _configurationsUiControl.GroupsControl.DataContext = _filterConfigsByGroupManager;
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// The groups control and the category combo box are disabled in update mode. The
        /// configuration control is then added to the window's first row.
        /// </summary>
        public void InsertUiControls(TreeConfigMainWindow form, bool isUpdate = false)
        {
            _configurationsUiControl.GroupsControl.DataContext = _filterConfigsByGroupManager;
            _configurationsUiControl.GroupsControl.IsEnabled = !isUpdate;
            if (!(_cbCategories is null))
            {
                _cbCategories.IsEnabled = !isUpdate;
            }
            Window.FirstRowDockPlaceholder.Children.Add(_configurationsUiControl);
        }

        /// <summary>
        /// Saves first and only then closes the form, so the save runs while the form is still
        /// open.
        /// </summary>
        private void buttonSaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            btSave_Click(sender, e);
            CloseForm();
        }

        /// <summary>
        /// Overload for the Details configuration type.
        /// </summary>
        public static string GetConfigurationPath() => GetConfigurationPath(SmartDetailsConfigurationType.Details);

        /// <summary>
        /// Refreshes only when _refresh is true, which skips selection changes caused by
        /// SetAvailableConfigurations or by a preselect that asked for no refresh.
        /// </summary>
        private void cbConfigs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_refresh)
                    RefreshControls();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The combo box value is a category display name, which is turned into a repository folder
        /// name. The change is published in every mode, but the repository is reloaded only when
        /// the window is not in update mode.
        /// </summary>
        private void cbCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var folderName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName((sender as ComboBox).SelectedValue.ToString());
                _eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>().Publish();

                if (!IsUpdate)
                {
                    ReloadByCategories(folderName);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reloads the existing repository in place rather than switching folders, then rebuilds
        /// the list from the selected category value.
        /// </summary>
        protected override void Reload(bool refreshForm = true)
        {
            try
            {
                _repository.ReLoad();
                _repository.GetConfigBaseInfo(false);
                GetAndSetAvailableConfigurations(_configurationsUiControl.cbCategories.SelectedValue?.ToString(), refreshForm);
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Builds a new repository for the category subfolder, PathToConfigs\folderName, and takes
        /// its default configuration name when it has default info.
        /// </summary>
        public void ReloadByCategories(string folderName, bool refreshForm = true)
        {
            try
            {
                _repository = SmartDetailsConfigurationRepositoryFactory.Get($"{PathToConfigs}\\{folderName}", Doc, _configType);
                //null only for update one
                if (_repository.DefaultConfigInfo is not null)
                {
                    DefaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
                }

                if (_repository.Configurations.Any())
                {
                    this.defaultCurrent = _repository.Configurations
                        .FirstOrDefault(x => x.Item.ConfigurationName == this.DefaultConfigName)
                        ?? _repository.Configurations.FirstOrDefault();
                }

                GetAndSetAvailableConfigurations(folderName, refreshForm);
            }
            catch (Exception ex)
            {

            }
        }

        private void GetAndSetAvailableConfigurations(string folderName, bool refreshForm = true)
        {
            try
            {
                var configs = GetConfigsByCategory(folderName);
                SetAvailableConfigurations(configs, refreshForm);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Applies default values to each configuration, swaps the items with _refresh off, and
        /// then preselects the default configuration.
        /// </summary>
        private void SetAvailableConfigurations(List<SmartDetailsConfiguration> configs, bool refreshForm = true)
        {
            try
            {
                foreach (var item in configs)
                {
                    item.SetDefaultValues();
                }
                _refresh = false;
                CbConfigs.ItemsSource = configs;
                CbConfigs.DisplayMemberPath = nameof(SmartDetailsConfiguration.ConfigurationName);
                _refresh = true;
                PreselectDefaultConfiguration(refreshForm, configs);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Selects the configuration named DefaultConfigName, and refreshes its family symbols
        /// first. For example, with DefaultConfigName "A" and items [B, A], A is selected; if there
        /// is no A, index 0 (B) is selected. A name match refreshes the controls only if
        /// refreshForm is true, while the index-0 fallback runs with _refresh true and so always
        /// refreshes.
        /// </summary>
        private void PreselectDefaultConfiguration(bool refreshForm, List<SmartDetailsConfiguration> configs)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                {
                    var cb = configs.Find(x => x.ConfigurationName == DefaultConfigName);
                    cb?.RefreshDetailFamilySymbols();
                    if (!(cb is null))
                    {
                        _refresh = refreshForm;
                        CbConfigs.SelectedItem = cb;
                        _refresh = true;
                    }
                    else
                    if (CbConfigs.Items.Count > 0)
                    {
                        CbConfigs.SelectedIndex = 0;
                    }
                }
                else if (CbConfigs.Items.Count > 0)
                {
                    CbConfigs.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// If the category folder holds no configurations, a default configuration is created there
        /// under the category's display name. Either way, the list is then filtered by the current
        /// group and by the category display name.
        /// </summary>
        private List<SmartDetailsConfiguration> GetConfigsByCategory(string folderName)
        {
            List<SmartDetailsConfiguration> configs = _repository.GetConfigBaseInfo(false);
            if (!_repository.Configurations.Any())
            {
                var categoryName = SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(folderName);
                var folderPath = $"{PathToConfigs}\\{folderName}";
                _repository.CreateDefaultConfiguration(_configType, folderPath, null, configs, categoryName);
            }

            return _filterConfigsByGroupManager.Filter(configs, SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(folderName));
        }

        private List<SmartDetailsConfiguration> FilterConfigsByGroup()
        {
            return _filterConfigsByGroupManager.Filter(_repository.GetConfigBaseInfo(false), _configurationsUiControl?.cbCategories?.SelectedValue?.ToString());
        }

        /// <summary>
        /// Creates the default info if it is missing, fills it with the selected category's folder
        /// name, the current configuration and the current group, then writes it to the root folder
        /// and to the category subfolder.
        /// </summary>
        protected override void PersistDefault()
        {
            try
            {
                if (_repository.DefaultConfigInfo is null)
                {
                    _repository.DefaultConfigInfo = new DefaultConfigurationNameAndCategoryProvider();
                }
                _repository.DefaultConfigInfo.CategoryName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(_configurationsUiControl.cbCategories.SelectedValue.ToString());
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig(false).ConfigurationName;
                _repository.DefaultConfigInfo.GroupName = _filterConfigsByGroupManager?.CurrentGroup?.Name;
                 
                _repository.DefaultConfigInfo.Persist($"{this.PathToConfigs}\\");
                _repository.DefaultConfigInfo.Persist($"{this.PathToConfigs}\\{_repository.DefaultConfigInfo.CategoryName}\\");
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Static counterpart for callers without a manager. It expects
        /// repository.DefaultConfigInfo to be non-null, and it writes to the same two places as the
        /// instance method.
        /// </summary>
        public static void PersistDefault(SmartDetailsConfigurationRepository repository,
         string configurationName, string categoryName,string groupName,
         SmartDetailsConfigurationType configType)
        {
            try
            {
                repository.DefaultConfigInfo.CategoryName = categoryName;
                repository.DefaultConfigInfo.ConfigurationName = configurationName;
                repository.DefaultConfigInfo.GroupName = groupName; 
                repository.DefaultConfigInfo.Persist($"{DetailsConfigurationManagerBase.GetConfigurationPath(configType)}");
                repository.DefaultConfigInfo.Persist($"{DetailsConfigurationManagerBase.GetConfigurationPath(configType)}\\{categoryName}\\");
            }

            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Updates the label only for positive counts and returns the count unchanged.
        /// </summary>
        public int ChangeInsertedLabelValue(int insertedElemenValue)
        {
            if (insertedElemenValue > 0)
                InsertLabel.Content = insertedElemenValue + " " + Ac.Mui.Localization.GetString("labelElementsInserted");
            return insertedElemenValue;
        }
    }
}

/*
 * Runs the MEP detail configuration dialog on top of DetailsConfigurationManagerBase.
 * Configurations come from the configuration folder for the type, or from dummy repositories
 * holding only a configuration taken from an element. They are filtered by configuration group
 * into the combo box. Group changes arrive through the base class's event aggregator and refill
 * the list. Selection changes translate the category name, remember the configuration name as the
 * default and refresh the controls. PersistDefault writes the chosen configuration and group to
 * the configuration root folder and to the category subfolder of that configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.Extentions.Common.ConfigurationFiles;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.GroupingWindow;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = System.Windows.Application;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;

public class MepConfigurationsManager : DetailsConfigurationManagerBase
{
    private readonly SmartDetailsMultiCategoryRepository _repository;

    private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _groupRepository;

    public MepConfigurationsManager(SmartDetailsConfigurationType configType,
                                    UIApplication uiApp,
                                    TreeConfigMainWindow form,
                                    bool isUpdate,
                                    List<SmartDetailHost> selectedElements,
                                    SmartDetailsConfiguration? externalConfigFromElement,
                                    bool isOneUpdate,
                                    bool canBeModless =true)
        : 
    base(configType, uiApp, form, new DetailsConfigurationControl(), isUpdate, selectedElements, canBeModless, null)
    {
        Window.Resources.MergedDictionaries.Add( 
            new ResourceDictionary
            {
                Source = new Uri(
                                 @"pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\Forms\SmartDetails\View\SmartDetailsTabTemplates.xaml",
                                 UriKind.RelativeOrAbsolute)
        });

        PathToConfigs = GetConfigurationPath(_configType);

        // Without an element configuration, PathToConfigs and its stored default decide the
        // starting configuration. With one, that configuration's name becomes the default and the
        // group repository is built from it alone.
        if (externalConfigFromElement == null)
        {
            _repository = new SmartDetailsMultiCategoryRepository(PathToConfigs, uiApp.ActiveUIDocument.Document, _configType);
            DefaultConfigName = _repository?.DefaultConfigInfo?.ConfigurationName;
            _groupRepository = ConfigurationsGroupRepositoryWithNoneAndNotAssigned.GetRepository(_configType);

        }
        else
        {
            _repository = SmartDetailsMultiCategoryRepository.GetDummyRepository(externalConfigFromElement,  uiApp.ActiveUIDocument.Document, configType);
            DefaultConfigName = externalConfigFromElement.ConfigurationName;
            _groupRepository = new DummyConfigurationsGroupRepository(externalConfigFromElement);
        }
        
        
        // Read after either branch, so the filter starts on the repository's default group, or on
        // null when there is none.
        var currentDefaultGroup = _repository?.DefaultConfigInfo?.GroupName;

        _eventAggregator.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Subscribe(CurrentGroupChanged);
        _filterConfigsByGroupManager = new FilterByConfigGroupsManager(_groupRepository, _eventAggregator, currentDefaultGroup, configType);

        _filterConfigsByGroupManager.InsertUiControls( Window, isUpdate);

        CbConfigs = Window.cbConfigsA;
        CbConfigs.DisplayMemberPath = "ConfigurationName";
        CbConfigs.SelectionChanged += OnSelectedConfigurationChanged;

        EnableDisableButtons(isOneUpdate);

        CreateJoinIntoSystemConfigrationControls();

        // Runs after SelectionChanged is wired, so the initial selection also goes through
        // SelectedConfigurationChanged.
        SetAvailableConfigurations();

        InitializeCommands();

        // In update mode the combo box and group button are locked on whatever the first fill
        // selected. Each loaded configuration then gets its side offset from its gravity point.
        if (isUpdate)
        {
            InitInsertButton(Window);

            CbConfigs.IsEnabled = false;
            btGroups.IsEnabled = false;

            foreach (var currentConfig in _repository.Configurations.Select(x=>x.Item))
            {
                currentConfig.SetSideOffsetByGravityPoint();
            }
        }
    }
    
    private void CurrentGroupChanged()
    {
        SetAvailableConfigurations();
    }

    private void SelectedConfigurationChanged()
    {
        
        var current = GetCurentConfig(true);
        if (current != null)
        {
            DefaultConfigName = current?.ConfigurationName;
                
            TranslateElementCategory(current);

            RefreshControls();
        }
    }

    private void SetAvailableConfigurations()
    {
        try
        {
            var availableConfigs = _filterConfigsByGroupManager.Filter(_repository.GetConfigBaseInfo(false), "");
            // Replacing ItemsSource can raise SelectionChanged with no selection. That handler
            // then changes nothing, so DefaultConfigName is still intact for the lookup below.
            CbConfigs.ItemsSource = availableConfigs;
            try
            {
                // SetDefaultValues runs on every listed configuration on each refill, before any
                // is selected.
                foreach (var current in availableConfigs)
                {
                    current.SetDefaultValues();
                }

                if (!string.IsNullOrWhiteSpace(DefaultConfigName))
                {
                    var current = availableConfigs.Find(x => x.ConfigurationName == DefaultConfigName);
                    if (current != null)
                    {
                        // Translated before selection; selecting it then runs
                        // SelectedConfigurationChanged, which translates the category again.
                        TranslateElementCategory(current);

                        CbConfigs.SelectedItem = current;
                    }
                }

                // Example: DefaultConfigName B with a group list of only C and D selects nothing
                // above, so C at index 0 is chosen; an empty list stays unselected.
                if (CbConfigs.Items.Count > 0 && CbConfigs.SelectedIndex < 0)
                    CbConfigs.SelectedIndex = 0;
            }
            catch
            {
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Rewrites ElementCategory as the localized name of its built-in category. The stored value is
    /// first resolved as a category name. If that gives INVALID, ElementCategoryName is parsed as a
    /// BuiltInCategory member name instead. When ElementCategory is null, the parse is skipped.
    /// </summary>
    private void TranslateElementCategory(SmartDetailsConfiguration currentDefault)
    {
        //This is to adjust to new names of the tags
        var newShortName = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(currentDefault.ElementCategory);

        if (newShortName == BuiltInCategory.INVALID && currentDefault.ElementCategory != null)
        {
            Enum.TryParse(currentDefault.ElementCategoryName, out newShortName);
        }

        var newLonName = SmartDetailSupportedCategories.GetCategoryLocalizedNameFromBuiltInCategory(newShortName);

        currentDefault.ElementCategory = newLonName;
    }

    private void OnSelectedConfigurationChanged(object sender,
                                                SelectionChangedEventArgs e)
    {
        SelectedConfigurationChanged();
    }


    /// <summary>
    /// When the edited configuration no longer belongs to the current group, or the current group
    /// is no longer offered, the filter jumps to another group. The available group list is then
    /// refreshed.
    /// </summary>
    protected override void OnConfigurationGroupSettingsChanged(SmartDetailsConfiguration config)
    {
        try
        {
            if (!config.ConfigurationGroup.ContainsGroup(_filterConfigsByGroupManager.CurrentGroup, _filterConfigsByGroupManager.AvailableGroups)
                || _filterConfigsByGroupManager.AvailableGroups.All(g => g.Name != _filterConfigsByGroupManager.CurrentGroup.Name))
            {
                // Example: a configuration now only in group Pipes moves the filter to Pipes when
                // the combo offers it. With no groups, or with a first group the combo lacks, the
                // filter moves to the Not Assigned item.
                var jumpToGroup = config.ConfigurationGroup.Groups.FirstOrDefault();

                //in case we get back a group which is not assigned in combo
                if (jumpToGroup == null || _filterConfigsByGroupManager.AvailableGroups.All(g => g.Name != jumpToGroup.Name))
                {
                    jumpToGroup = ConfigurationGroupItem.GetNotAssignedItem();
                }

                _filterConfigsByGroupManager.CurrentGroup = jumpToGroup;
            }

            _filterConfigsByGroupManager.RefreshAvailableGroups();
        }
        catch
        {

        }
    }


    /// <summary>
    /// Creates the default info if it is missing, then writes the current configuration name and
    /// group name. A null selection writes a null name and skips the category folder.
    /// </summary>
    protected override void PersistDefault()
    {
        try
        {
            // Persist Config Global
            if (_repository.DefaultConfigInfo == null)
            {
                _repository.DefaultConfigInfo = new DefaultConfigurationNameAndCategoryProvider();
            }

            var currentConfig = GetCurentConfig(false);
            _repository.DefaultConfigInfo.ConfigurationName = currentConfig?.ConfigurationName;
            _repository.DefaultConfigInfo.GroupName = _filterConfigsByGroupManager?.CurrentGroup?.Name;

            _repository.DefaultConfigInfo.Persist(PathToConfigs);

            // Persist Config Group
            if (currentConfig != null)
            {
                // The category display name is mapped to its repository folder name, so the same
                // default is also stored in that category's folder under PathToConfigs.
                var categoryFolderName= SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(currentConfig.ElementCategory);
                _repository.DefaultConfigInfo.Persist(Path.Combine(PathToConfigs, categoryFolderName));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reloads the repository and refills the combo box, reselecting DefaultConfigName when it is
    /// still listed. Controls are refreshed unless refreshForm is false, and failures are
    /// swallowed.
    /// </summary>
    protected override void Reload(bool refreshForm = true)
    {
        try
        {
            _repository.ReLoad();

            SetAvailableConfigurations();

            if (refreshForm)
                RefreshControls();
        }
        catch
        {
        }
    }

    public SmartDetailsMultiCategoryRepository GetDetailsRepository()
    {
        return _repository;
    }

    public IRepositoryWithMaybe<ConfigurationGroupItem> GetGroupRepository()
    {
        return _groupRepository;
    }

    protected override void SetCategoryCombobox(SmartDetailsConfiguration config)
    {
    }

    protected override void SetCategoryFromCategoryCombobox(SmartDetailsConfiguration config)
    {
    }

    public string? GetCurrentGroup()
    {
        return _filterConfigsByGroupManager?.CurrentGroup?.Name;
    }

}

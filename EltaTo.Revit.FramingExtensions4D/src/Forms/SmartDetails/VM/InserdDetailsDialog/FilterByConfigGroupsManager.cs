using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Wpf.Extensions.Base;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;

/// <summary>
/// The group that the configurations shown in a window are narrowed to, with the groups to choose
/// from; a change of group is told through the window's aggregator.
/// </summary>
public class FilterByConfigGroupsManager : BindableBase
{
    private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _groupRepository;
    private readonly IEventAggregator _eventAggregator;
    private List<ConfigurationGroupItem> _availableGroups;
    private ConfigurationGroupItem _currentGroup;

    /// <summary>
    /// Starts on the group of the given name; on the first group offered when there is none of
    /// that name.
    /// </summary>
    public FilterByConfigGroupsManager(IRepositoryWithMaybe<ConfigurationGroupItem> groupRepository, IEventAggregator eventAggregator,
        string currentGroupName, SmartDetailsConfigurationType configType)
    {
        _groupRepository = groupRepository;
        _eventAggregator = eventAggregator;
        _availableGroups = groupRepository.Get();
        _currentGroup = _availableGroups.FirstOrDefault(g => g.Name == currentGroupName) ?? _availableGroups.FirstOrDefault();
    }

    public List<ConfigurationGroupItem> AvailableGroups
    {
        get => _availableGroups;
        private set => SetProperty(ref _availableGroups, value);
    }

    public ConfigurationGroupItem CurrentGroup
    {
        get => _currentGroup;
        set
        {
            if (SetProperty(ref _currentGroup, value))
            {
                _eventAggregator?.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Publish();
            }
        }
    }

    /// <summary>
    /// The configurations of the category (any with an empty category name) in the current group:
    /// every one for the all choice, those of no available group for the not assigned choice.
    /// </summary>
    public List<SmartDetailsConfiguration> Filter(List<SmartDetailsConfiguration> configurations, string categoryName)
    {
        return configurations
            .Where(c => string.IsNullOrEmpty(categoryName) || c.ElementCategory == categoryName)
            .Where(IsInCurrentGroup)
            .ToList();
    }

    private bool IsInCurrentGroup(SmartDetailsConfiguration configuration)
    {
        if (_currentGroup == null || _currentGroup.Id == ConfigurationGroupItem.NoneId)
        {
            return true;
        }
        if (_currentGroup.Id == ConfigurationGroupItem.NotAssignedId)
        {
            return !configuration.ConfigurationGroup.Groups.Any(g => _availableGroups.Any(a => a.Id == g.Id));
        }
        return configuration.ConfigurationGroup.ContainsGroup(_currentGroup, _availableGroups);
    }

    /// <summary>
    /// Puts the choice of group first in the window's top row; while details are updated the group
    /// cannot be changed.
    /// </summary>
    public void InsertUiControls(TreeConfigMainWindow window, bool isUpdate)
    {
        var groupCombobox = new ConfigurationGroupCombobox { DataContext = this, IsEnabled = !isUpdate };
        window.FirstRowDockPlaceholder.Children.Insert(0, groupCombobox);
    }

    /// <summary>
    /// A copy keeps the groups of its original and joins the current group.
    /// </summary>
    public void OnConfigurationDuplicated(SmartDetailsConfiguration configuration)
    {
        AddToCurrentGroup(configuration);
    }

    /// <summary>
    /// A new configuration is made in the group the window shows.
    /// </summary>
    public void OnCreateNewConfiguration(SmartDetailsConfiguration configuration)
    {
        AddToCurrentGroup(configuration);
    }

    private void AddToCurrentGroup(SmartDetailsConfiguration configuration)
    {
        if (_currentGroup == null || _currentGroup.Id == ConfigurationGroupItem.NoneId || _currentGroup.Id == ConfigurationGroupItem.NotAssignedId)
        {
            return;
        }
        if (configuration.ConfigurationGroup.Groups.All(g => g.Id != _currentGroup.Id))
        {
            configuration.ConfigurationGroup.Groups.Add(_currentGroup);
        }
    }

    /// <summary>
    /// Reads the groups again, keeping the current group by its id.
    /// </summary>
    public void RefreshAvailableGroups()
    {
        AvailableGroups = _groupRepository.Get();
        var current = _availableGroups.FirstOrDefault(g => g.Id == _currentGroup?.Id);
        if (current != null)
        {
            _currentGroup = current;
            OnPropertyChanged(nameof(CurrentGroup));
        }
    }
}

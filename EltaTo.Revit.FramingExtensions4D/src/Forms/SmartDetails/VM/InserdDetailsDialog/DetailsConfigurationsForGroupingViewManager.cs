/*
 * Puts a grouping view into a host window, where a detail configuration is picked from a combo box
 * filtered by configuration group, and shows the group assignment of the picked configuration. A
 * private event aggregator connects the group filter to this class. A group change refills the
 * combo box, and a selection change remembers the chosen name and builds a new group view model.
 * The constructor builds the view, wires the combo box and then does the first fill, which selects
 * the starting configuration.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.GroupingWindow;

using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;

public class DetailsConfigurationsForGroupingViewManager
{
    private readonly SmartDetailsMultiCategoryRepository _repository;
    private readonly FilterByConfigGroupsManager _filterConfigsByGroupManager;
    private readonly ComboBox cbConfigs;
    private readonly Control _groupControl;
    /// <summary>
    /// Name to reselect on each refill. It starts as the constructor's currentConfiguration and
    /// then follows the selection.
    /// </summary>
    private string _defaultConfigName;
    private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _groupRepository;

    public DetailsConfigurationsForGroupingViewManager(TemplateWindowHost window,
                                                                SmartDetailsMultiCategoryRepository configurationsRepository,
                                                                IRepositoryWithMaybe<ConfigurationGroupItem> groupRepository,
                                                                string currentConfiguration,
                                                                string currentGroup, 
                                                                SmartDetailsConfigurationType configType)
    {
        _defaultConfigName = currentConfiguration;


        _groupRepository = groupRepository;
        _repository = configurationsRepository;

        // Local to this instance, and the filter is the only object given it here, so group
        // changes reach this class through the filter.
        var eventAggregator = new EventAggregator();
        eventAggregator.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Subscribe(CurrentGroupChanged);
        _filterConfigsByGroupManager = new FilterByConfigGroupsManager(groupRepository, eventAggregator, currentGroup, configType);

        window.MainContentControl.ContentTemplateSelector = null;

        var container = new SmartDetailsGroupingWindow();

        window.MainContentControl.Content = container;
        _groupControl = container.GroupsView;

        if (container != null)
        {
            container.GroupCombobox.btGrouping.Visibility = Visibility.Collapsed;

            cbConfigs = container.cbConfigsA;
            cbConfigs.DisplayMemberPath = "ConfigurationName";
            // Wired before the first fill, so the initial selection also runs
            // SelectedConfigurationChanged and builds the group view model.
            cbConfigs.SelectionChanged += OnSelectedConfigurationChanged;
            container.GroupCombobox.DataContext = _filterConfigsByGroupManager;
        }

        CurrentGroupChanged();
    }


    private void CurrentGroupChanged()
    {
        SetAvailableConfigurations();
    }

    private void SelectedConfigurationChanged()
    {
        var current = GetCurrentConfiguration();
        // When the selection is cleared, the remembered name also becomes null. A refill looks up
        // the name it copied before replacing the items.
        _defaultConfigName = current?.ConfigurationName;

        RefreshControls();
    }

    private SmartDetailsConfiguration GetCurrentConfiguration()
    {
        // Null when nothing is selected or the selected item is not a SmartDetailsConfiguration.
        return cbConfigs.SelectedItem as SmartDetailsConfiguration;
    }

    private void RefreshControls()
    {
        var currentConfig = GetCurrentConfiguration();
        // With no selection, the group view keeps its previous data context.
        if (currentConfig != null)
        {
            _groupControl.DataContext = new ConfigurationGroupVm(currentConfig.ConfigurationGroup, _groupRepository);
        }
    }

    private void SetAvailableConfigurations()
    {
        try
        {
            var avilabe = _filterConfigsByGroupManager.Filter(_repository.GetConfigBaseInfo(false), "");
            // Replacing ItemsSource can raise SelectionChanged, which can overwrite the remembered
            // name, so it is copied before the lookup below.
            var defaultName = _defaultConfigName;
            cbConfigs.ItemsSource = avilabe;
            // Example: with remembered name A, a refill whose list contains A selects A. If the
            // current group filtered A out, the first item is selected instead, and an empty list
            // leaves nothing selected.
            bool done = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(defaultName))
                {
                    var current = avilabe.Find(x => x.ConfigurationName == defaultName);
                    if (current != null)
                    {
                        cbConfigs.SelectedItem = current;
                        done = true;
                    }
                }

                if (!done)
                {
                    cbConfigs.SelectedItem = avilabe.FirstOrDefault();
                }
            }
            catch
            {
            }
        }
        catch
        {
        }
    }

    private void OnSelectedConfigurationChanged(object sender, SelectionChangedEventArgs e)
    {
        SelectedConfigurationChanged();
    }


    /// <summary>
    /// Depth-first search of the visual tree under parent for the first descendant of type T,
    /// limited to that Name when childName is non-empty. Only children that are not T are searched
    /// below, so a T whose name does not match is neither returned nor descended into. Returns null
    /// for a null parent or when nothing matches.
    /// </summary>
    public static T FindChild<T>(DependencyObject parent, string childName)
                            where T : DependencyObject
    {
        // Confirm parent and childName are valid. 
        if (parent == null) return null;

        T foundChild = null;

        int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childrenCount; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            // If the child is not of the request child type child
            T childType = child as T;
            if (childType == null)
            {
                // recursively drill down the tree
                foundChild = FindChild<T>(child, childName);

                // If the child is found, break so we do not overwrite the found child. 
                if (foundChild != null) break;
            }
            else if (!string.IsNullOrEmpty(childName))
            {
                // A T that is not a FrameworkElement has no Name to compare, so it never matches a
                // named search.
                var frameworkElement = child as FrameworkElement;
                // If the child's name is set for search
                if (frameworkElement != null && frameworkElement.Name == childName)
                {
                    // if the child's name is of the request name
                    foundChild = (T)child;
                    break;
                }
            }
            else
            {
                // child element found.
                foundChild = (T)child;
                break;
            }
        }

        return foundChild;
    }
}

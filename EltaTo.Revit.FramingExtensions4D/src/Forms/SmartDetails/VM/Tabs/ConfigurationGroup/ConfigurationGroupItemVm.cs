/*
 * Wraps a configuration group item as a selectable grid row and forwards name and selection
 * changes as Prism events. Each row view model listens to the wrapped item's notifications and to
 * its own, and routes both into one handler. That handler publishes a parameterless event when the
 * property name is "Name" or "IsSelected", and the subscriber then re-reads the row list. The tab
 * class sets the tag, image and localized caption for the configuration group tab in the tree.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;

public class ConfigurationGroupItemVm : SelectItemModel<ConfigurationGroupItem>
{
  /// <summary>
  /// Passed in by the caller, so all rows built with the same aggregator publish to the same
  /// subscribers.
  /// </summary>
  private readonly IEventAggregator _eventAggregator;

  public bool IsSelectedInUi { get; set; }
  
  /// <summary>
  /// Флаг по которому определяем можно ли редактировать эелемент в datagrid
  /// </summary>
  public bool AllowToEditItem { get; set; } = true;

  public ConfigurationGroupItemVm(ConfigurationGroupItem item, bool isSelected, IEventAggregator eventAggregator) : base(item, isSelected)
  {
    _eventAggregator = eventAggregator;

    item.PropertyChanged += ItemOnPropertyChanged;
    // This view model's own notifications are also routed to the handler, so a change raised here
    // reaches it and not only a change on the wrapped item.
    PropertyChanged += ItemOnPropertyChanged;
  }

  private void ItemOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
    if (e.PropertyName == "Name")
    {
      _eventAggregator.GetEvent<ConfigurationGroupItemNameChangedEvent>().Publish();
    }
    if (e.PropertyName == "IsSelected")
    {
      _eventAggregator.GetEvent<ConfigurationGroupItemIsSelectedChangedEvent>().Publish();
    }
  }
}

/// <summary>
/// Группа конфигурация - существующая/новая
/// </summary>
public class ConfigurationGroupTab : MouseMoveChangeImageTabBase
{
  public ConfigurationGroupTab(
    WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
    WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
    WeakFunc<bool> canAddTab,
    WeakFunc<bool> canRemoveTab) : base(
    addTabAction,
    removeTabAction,
    canAddTab,
    canRemoveTab)
  {
    TAG = "ConfigurationGroupTab";
    TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\ConfigurationGroup.png";
    DisplayName = Ac.Mui.Localization.GetString("globalCaptionConfigurationGroup");
  }
}

public class ConfigurationGroupItemIsSelectedChangedEvent : PubSubEvent
{
}

public class ConfigurationGroupItemNameChangedEvent : PubSubEvent
{
}

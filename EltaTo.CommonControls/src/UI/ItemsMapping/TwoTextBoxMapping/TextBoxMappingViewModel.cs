/*
 * Edits a list of source-to-target text pairs. The list view model owns an observable collection
 * of entry view models and adds blank entries through a builder. It removes an entry when that
 * entry publishes a RemoveCurrentItem event on the Prism event aggregator. Entries reach the list
 * only through that aggregator, so the builder and the list must share one aggregator for removal
 * to work. The builder also copies its watermark texts onto each blank entry it makes.
 */
using EltaTo.CommonControls.Events;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System;
using System.Collections.Generic;

namespace EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping
{
  public class TextBoxMappingViewModel : ViewModelBaseWithUIValidation
  {
    private IEventAggregator _eventAggregator;
    private TextBoxMappingEntryViewModelBuilder _itemBuilder;

    private string _labelSource;
    public string LabelSource
    {
      get => _labelSource;
      set => SetProperty(ref _labelSource, value);
    }

    private string _labelTarget;
    public string LabelTarget
    {
      get => _labelTarget;
      set => SetProperty(ref _labelTarget, value);
    }

    private ObservableCollectionWithItemChangeEvent<TextBoxMappingEntryViewModel> _items;
    public ObservableCollectionWithItemChangeEvent<TextBoxMappingEntryViewModel> Items
    {
      get => _items;
      set => SetProperty(ref _items, value);
    }

    private RelayCommand _addNewItemCommand;
    public RelayCommand AddNewItemCommand
    {
      get
      {
        if (_addNewItemCommand == null)
        {
          // Created on first read. The can-execute check returns true, so adding is never
          // disabled.
          _addNewItemCommand = new RelayCommand(ExecuteAddNewCommand, CanExecuteAddNewCommand);
        }

        return _addNewItemCommand;
      }
      set
      {
        _addNewItemCommand = value;
      }
    }

    /// <summary>
    /// Private, so Create is the only way to construct the list.
    /// </summary>
    private TextBoxMappingViewModel(IEventAggregator eventAggregator, TextBoxMappingEntryViewModelBuilder itemBuilder, List<TextBoxMappingEntryViewModel> items)
    {
      _eventAggregator = eventAggregator;
      _itemBuilder = itemBuilder;

      // Any entry publishing on this aggregator is removed from Items. Remove does nothing when
      // the item is not in the collection.
      _eventAggregator.GetEvent<RemoveCurrentItem<TextBoxMappingEntryViewModel>>().Subscribe(RemoveItem);

      Items = new ObservableCollectionWithItemChangeEvent<TextBoxMappingEntryViewModel>(items);
    }

    public static TextBoxMappingViewModel Create(IEventAggregator eventAggregator, TextBoxMappingEntryViewModelBuilder itemBuilder, List<TextBoxMappingEntryViewModel> items)
    {
      return new TextBoxMappingViewModel(eventAggregator, itemBuilder, items);
    }

    private bool CanExecuteAddNewCommand(object obj)
    {
      return true;
    }

    private void ExecuteAddNewCommand(object obj)
    {
      // A new entry gets a fresh GUID Uid, a null Source and Target, and the builder's watermarks.
      Items.Add(_itemBuilder.Empty());
    }

    private void RemoveItem(TextBoxMappingEntryViewModel item)
    {
      Items.Remove(item);
    }
  }

  public class TextBoxMappingEntryViewModelBuilder
  {
    private IEventAggregator _eventAggregator;
    /// <summary>
    /// The constructor always overwrites this localized default and the one below, so the values
    /// passed in win, even when they are null.
    /// </summary>
    public string EmptyWaterMarkSource { get; set; } = Ac.Mui.Localization.GetString("globalCaptionSourceNameMap", "Please enter source name");
    public string EmptyWaterMarkTarget { get; set; } = Ac.Mui.Localization.GetString("globalCaptionTargetNameMap", "Please enter target name");

    public TextBoxMappingEntryViewModelBuilder(IEventAggregator eventAggregator, string emptyWaterMarkSource, string emptyWaterMarkTarget)
    {
      _eventAggregator = eventAggregator;
      EmptyWaterMarkSource = emptyWaterMarkSource;
      EmptyWaterMarkTarget = emptyWaterMarkTarget;
    }

    public TextBoxMappingEntryViewModel Build(string uid, string source, string target)
    {
      // Build attaches the aggregator but keeps the entry's own localized watermark defaults.
      // Empty, by contrast, copies the builder's watermarks.
      return TextBoxMappingEntryViewModel.Create(uid, source, target).SetEventAggregator(_eventAggregator);
    }

    public TextBoxMappingEntryViewModel Empty()
    {
      TextBoxMappingEntryViewModel textBoxMappingEntryViewModel = TextBoxMappingEntryViewModel.Empty(_eventAggregator);
      textBoxMappingEntryViewModel.EmptyWaterMarkSource = EmptyWaterMarkSource;
      textBoxMappingEntryViewModel.EmptyWaterMarkTarget = EmptyWaterMarkTarget;
      return textBoxMappingEntryViewModel;
    }
  }

  /// <summary>
  /// One source/target pair with its watermark texts and a remove command that asks the owning list
  /// to drop it.
  /// </summary>
  public class TextBoxMappingEntryViewModel : ViewModelBaseWithUIValidation, ISetEventAggregator<TextBoxMappingEntryViewModel>
  {
    private IEventAggregator _eventAggregator;

    private string _uid;
    public string Uid
    {
      get => _uid;
      set => SetProperty(ref _uid, value);
    }

    private string _source;
    public string Source
    {
      get => _source;
      set => SetProperty(ref _source, value);
    }

    private string _target;
    public string Target
    {
      get => _target;
      set => SetProperty(ref _target, value);
    }


    private string _emptyWaterMarkSource = Ac.Mui.Localization.GetString("globalCaptionSourceNameMap", "Please enter source name");
    public string EmptyWaterMarkSource
    {
      get => _emptyWaterMarkSource;
      set => SetProperty(ref _emptyWaterMarkSource, value);
    }

    private string _emptyWaterMarkTarget = Ac.Mui.Localization.GetString("globalCaptionTargetNameMap", "Please enter target name");
    public string EmptyWaterMarkTarget
    {
      get => _emptyWaterMarkTarget;
      set => SetProperty(ref _emptyWaterMarkTarget, value);
    }

    private RelayCommand _removeItemCommand;
    public RelayCommand RemoveItemCommand
    {
      get
      {
        if (_removeItemCommand == null)
        {
          // Created on first read, with no can-execute predicate.
          _removeItemCommand = new RelayCommand(RemoveItem);
        }

        return _removeItemCommand;
      }
      set
      {
        _removeItemCommand = value;
      }
    }

    private TextBoxMappingEntryViewModel()
    {
    }

    private TextBoxMappingEntryViewModel(string uid, string source, string target)
    {
      _uid = uid;
      _source = source;
      _target = target;
    }

    /// <summary>
    /// The result is typed as ISetEventAggregator, so callers chain SetEventAggregator to get the
    /// entry itself. Build attaches the aggregator this way.
    /// </summary>
    public static ISetEventAggregator<TextBoxMappingEntryViewModel> Create(string uid, string source, string target)
    {
      return new TextBoxMappingEntryViewModel(uid, source, target);
    }

    public static TextBoxMappingEntryViewModel Empty(IEventAggregator eventAggregator)
    {
      // A new GUID string is the Uid, so two blank entries never share one.
      return new TextBoxMappingEntryViewModel(Guid.NewGuid().ToString(), null, null).SetEventAggregator(eventAggregator);
    }

    public TextBoxMappingEntryViewModel SetEventAggregator(IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;
      // Returning this is what allows chaining from Create.
      return this;
    }

    private void RemoveItem(object obj)
    {
      // The entry does not remove itself; it publishes itself and the subscribed list removes it.
      // If no aggregator was set, _eventAggregator is null and this throws.
      _eventAggregator.GetEvent<RemoveCurrentItem<TextBoxMappingEntryViewModel>>().Publish(this);
    }
  }
}

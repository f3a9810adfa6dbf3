/*
 * Holds one row of a source-to-target mapping: the chosen source item, the target choices allowed
 * for it, the chosen target, and selection and perform flags. Setting a source looks up its target
 * list by the source's Id in the dictionary given to the constructor, then resets the target to
 * that list's first entry. After that, the constructor re-applies a requested target if the list
 * contains it.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.ItemsMapping
{
  public class MapToItemViewModel<MapSourceT, MappedToT> : BindableBase
  {
    private bool _isSelected;
    private Dictionary<string, List<DisplayModel<MappedToT>>> _availableItemsForSourceItem;

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    private DisplayModel<MapSourceT> _sourceItem;
    private List<DisplayModel<MapSourceT>> _sourceItems;

    public List<DisplayModel<MapSourceT>> SourceItems
    {
      get => _sourceItems;
      set => SetProperty(ref _sourceItems, value);
    }

    public DisplayModel<MapSourceT> SourceItem
    {
      get => _sourceItem;
      set
      {
        SetProperty(ref _sourceItem, value);
        // The Id is read without a null check, and the dictionary indexer throws
        // KeyNotFoundException when no list is stored for that Id.
        AvailableItems = _availableItemsForSourceItem[_sourceItem.Id];
        // An empty list for the source leaves the target null.
        MappedToItem = AvailableItems.FirstOrDefault();
      }
    }


    private DisplayModel<MappedToT> _mappedToItem;

    public DisplayModel<MappedToT> MappedToItem
    {
      get => _mappedToItem;
      set => SetProperty(ref _mappedToItem, value);
    }


    private List<DisplayModel<MappedToT>> _availableItems;

    public List<DisplayModel<MappedToT>> AvailableItems
    {
      get => _availableItems;
      set => SetProperty(ref _availableItems, value);
    }


    private bool _perform;

    public bool Perform
    {
      get => _perform;
      set => SetProperty(ref _perform, value);
    }

    public MapToItemViewModel(Dictionary<string, List<DisplayModel<MappedToT>>> availableItemsForSourceItem, List<DisplayModel<MapSourceT>> sourceItems, DisplayModel<MapSourceT> sourceItem, DisplayModel<MappedToT> mappedToItem)
    {
      _availableItemsForSourceItem = availableItemsForSourceItem;
      SourceItems = sourceItems;

      // Requires source items to not be null
      if (SourceItems != null && SourceItems.Count > 0)
      {
        // Equals matches the request against the list, so the instance stored in SourceItems is
        // the one selected. A null or unmatched request falls back to the first item: for example,
        // asking for a source missing from the list selects SourceItems[0].
        SourceItem = sourceItem == null ? SourceItems.FirstOrDefault() : SourceItems.Find(x => x.Equals(sourceItem)) ?? SourceItems.FirstOrDefault();
      }

      // AvailableItems stays null when SourceItems is null or empty. Otherwise the requested target
      // overrides the default picked by the SourceItem setter.
      if (AvailableItems != null)
      {
        // Default to find mapped by default, otherwise use the first from available items
        if (mappedToItem == null)
        {
          MappedToItem = AvailableItems.FirstOrDefault();
        }
        else
        {
          MappedToItem = AvailableItems.Find(x => x.Equals(mappedToItem)) ?? AvailableItems.FirstOrDefault();
        }
      }
    }
  }
}

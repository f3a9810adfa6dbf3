using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.GetValueViews;

/// <summary>
/// Picks one item from a list; OK closes the view with true, Cancel with false.
/// </summary>
public class SelectItemViewModel<T> : ViewModelBase
{
    private DisplayModel<T> _selectedItem;

    public List<DisplayModel<T>> AvailableItems { get; }

    public DisplayModel<T> SelectedItem
    {
        get => _selectedItem;
        set => SetProperty(ref _selectedItem, value);
    }

    public RelayCommand OkCommand { get; }
    public RelayCommand CancelCommand { get; }

    public SelectItemViewModel(List<DisplayModel<T>> availableItems)
    {
        AvailableItems = availableItems ?? new List<DisplayModel<T>>();
        SelectedItem = AvailableItems.FirstOrDefault();
        // OK needs a selection, since the shower reads the selected value.
        OkCommand = new RelayCommand(x =>
        {
            VmResult = ViewModelResult.Ok;
            CloseView(true);
        }, x => SelectedItem != null);
        CancelCommand = new RelayCommand(x => CloseView(false));
    }
}

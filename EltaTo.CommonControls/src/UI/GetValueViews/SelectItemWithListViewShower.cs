/*
 * Creates the selection window with a title, the SelectItemViewModel as DataContext, and the view
 * model's Close hooked to the window's CloseView. Show runs the window modally. It returns the
 * selected item's Value only when DialogResult is true, and otherwise returns default(T), for
 * example 0 for int or null for reference types.
 */
using System.Windows;
using EltaTo.Common.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.GetValueViews;

public class SelectItemWithListViewShower<T>
{
    private SelectItemWithListView _window;

    public SelectItemWithListView Window
    {
        get => _window;
        set => _window = value;
    }

    public SelectItemWithListViewShower(SelectItemViewModel<T> viewModel, string title, bool setLocationByMouse)
    {
        _window = new SelectItemWithListView(setLocationByMouse)
        {
            Title = title,
            DataContext = viewModel
        };

        viewModel.Close += _window.CloseView;
    }

    public T Show()
    {
        var dialogResult = _window.ShowDialog();

        if (dialogResult.GetValueOrDefault() && _window?.DataContext is SelectItemViewModel<T> viewModel)
        {
            return viewModel.SelectedItem.Value;
        }

        return default;
    }
}

/*
 * List-selection dialog that can place itself at the mouse position when loaded. The window does
 * not subscribe to the view model's Close itself. It removes CloseView from that event both in
 * CloseView and, through the Closed handler, when the window is closed any other way.
 */
using System.Windows;
using EltaTo.Common.UI;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Preload;

namespace EltaTo.CommonControls.UI.GetValueViews;

/// <summary>
///     Interaction logic for SelectItemWithListView.xaml
/// </summary>
public partial class SelectItemWithListView
{
    private readonly bool _setlocationByMouse;

    public SelectItemWithListView(bool setLocationByMouse)
    {
        Preloader.Load();

        _setlocationByMouse = setLocationByMouse;

        InitializeComponent();

        Loaded += OptionsMainView_Loaded;

        Closed += OptionsMainView_Closed;
    }

    private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
    {
        if (_setlocationByMouse)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);
        }
    }

    public void CloseView(bool b)
    {
        DialogResult = b;

        if (DataContext is ViewModelBase vm)
        {
            vm.Close -= CloseView;
        }

        // The Closed handler is removed first, because CloseView has already detached itself from
        // the view model.
        Closed -= OptionsMainView_Closed;
        Close();
    }

    private void OptionsMainView_Closed(object sender, System.EventArgs e)
    {
        if (DataContext is ViewModelBase vm)
        {
            vm.Close -= CloseView;
        }
    }
}

/*
 * Dialog window for editing an integer through a GetIntValueViewModel. The constructor sets the
 * view model as DataContext and hooks the window's Closing and Loaded events and the view model's
 * Close event before the XAML is built. When the view model raises Close, CloseView sets
 * DialogResult and closes the window. When the user closes the window directly, ViewClosing asks
 * the view model's CanClose and cancels the close if it is refused.
 */
using System;
using System.Windows;
using System.ComponentModel;
using EltaTo.Common.UI;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.GetValueViews;

public partial class GetIntValue
{
    public GetIntValue(GetIntValueViewModel vm)
    {
        try
        {
            DataContext = vm;
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            vm.Close += CloseView;
            InitializeComponent();
        }
        catch (Exception)
        {
        }
    }

    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        WindowStateSettingsHelper.SetFormLocationByMouse(this);
        (DataContext as ViewModelBase)?.ViewLoaded();
        // Unhooked so the mouse placement and ViewLoaded call run only on the first load.
        Loaded -= MainView_Loaded;
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        var vm = (ViewModelBaseWithUIValidation)DataContext;
        if (!vm.CanClose(null))
        {
            e.Cancel = true;
            return;
        }

        // Unhook so that when later closed there's no unnecessary CanClose calls
        vm.Close -= CloseView;
        vm.CloseView(true);
    }

    private void CloseView(bool b)
    {
        DialogResult = b;
        ((ViewModelBase)DataContext).Close -= CloseView;
        Close();
    }
}

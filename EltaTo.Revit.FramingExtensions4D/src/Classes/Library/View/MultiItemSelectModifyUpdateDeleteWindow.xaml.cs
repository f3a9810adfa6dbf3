/*
 * Code-behind for a dialog window. It calls Preloader.Load, builds its XAML, then applies
 * MainWindowStyle; its button handler sets DialogResult to true and closes it.
 */
using System.Windows;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View;

public partial class MultiItemSelectModifyUpdateDeleteWindow
{
    public MultiItemSelectModifyUpdateDeleteWindow()
    {
        Preloader.Load();
        InitializeComponent();
        Style = FindResource("MainWindowStyle") as Style;//set style after call initializeComponent
    }
    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}

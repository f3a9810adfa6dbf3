/*
 * Code-behind for a WPF window that calls Preloader.Load before InitializeComponent builds its
 * XAML content, and closes the window when its OK button is clicked.
 */
using EltaTo.Wpf.Preload;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace EltaTo.CommonControls.UI.ReportViews;

[SuppressMessage("ReSharper", "InconsistentNaming")]
public partial class FormShowDataWpf : Window
{
    public FormShowDataWpf()
    {
        Preloader.Load();
        InitializeComponent();
    }

    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

/*
 * Code-behind for a report window that runs Preloader.Load before InitializeComponent; its close
 * button sets DialogResult to false and then closes, so a ShowDialog caller receives false.
 */
using EltaTo.Wpf.Preload;
using System.Windows;

namespace EltaTo.CommonControls.UI.ReportViews;

/// <summary>
/// Interaction logic for ProcessedElementsWithWarningsReportView.xaml
/// </summary>
public partial class ProcessedElementsWithWarningsReportView
{
    public ProcessedElementsWithWarningsReportView()
    {
        Preloader.Load();
        InitializeComponent();
    }

    private void buttonClose_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}

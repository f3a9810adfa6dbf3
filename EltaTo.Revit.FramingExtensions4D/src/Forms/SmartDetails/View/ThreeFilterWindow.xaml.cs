/*
 * Dialog window that loads the preloader and then its XAML. OK closes it with a true dialog
 * result; Cancel closes it without setting one.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Wpf.Preload;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

/// <summary>
/// Interaction logic for ThreeFilterWindow.xaml
/// </summary>
public partial class ThreeFilterWindow : Window
{
  public ThreeFilterWindow()
  {
    Preloader.Load();
    InitializeComponent();
  }

  private void OkClick(object sender, RoutedEventArgs e)
  {
    DialogResult = true;
    Close();
  }
  
  private void CancelClick(object sender, RoutedEventArgs e)
  {
    // With DialogResult unset, ShowDialog returns false.
    Close();
  }
}

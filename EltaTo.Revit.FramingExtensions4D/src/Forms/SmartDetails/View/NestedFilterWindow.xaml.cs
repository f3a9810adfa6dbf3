/*
 * Dialog window that runs the preloader before loading its XAML. It closes on OK with a true
 * dialog result, or on Cancel without one.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Wpf.Preload;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

/// <summary>
/// Interaction logic for NestedFilterWindow.xaml
/// </summary>
public partial class NestedFilterWindow : Window
{
  public NestedFilterWindow()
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
    // DialogResult is left unset here, so ShowDialog returns false.
    Close();
  }
}

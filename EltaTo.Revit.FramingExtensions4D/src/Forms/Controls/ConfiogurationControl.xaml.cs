/*
 * Code-behind for a WPF user control that only loads its XAML content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Controls;

/// <summary>
/// Interaction logic for ConfigurationControl.xaml
/// </summary>
public partial class ConfiogurationControl : UserControl
{
    public ConfiogurationControl()
    {
        InitializeComponent();
    }
}

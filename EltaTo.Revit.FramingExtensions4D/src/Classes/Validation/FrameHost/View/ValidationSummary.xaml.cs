/*
 * Code-behind for a WPF user control that only loads its XAML and holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for ValidationSummary.xaml
    /// </summary>
    public partial class ValidationSummary : UserControl
    {
        public ValidationSummary()
        {
            InitializeComponent();
        }
    }
}

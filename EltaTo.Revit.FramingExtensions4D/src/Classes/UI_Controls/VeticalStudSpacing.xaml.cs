/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;
namespace EltaTo.Revit.FramingExtensions4D.Classes.UI_Controls { 
    public partial class VeticalStudSpacing : UserControl
    {
        public VeticalStudSpacing()
        {
            InitializeComponent();
        }
    }


}

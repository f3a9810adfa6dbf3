/*
 * Constructor only calls InitializeComponent to load the view's XAML-defined content.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class UserAttributesTextBoxMappingView
    {
        public UserAttributesTextBoxMappingView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Control for an opening 3D preview with no logic beyond loading its XAML.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Interaction logic for Opening3DPreview.xaml
    /// </summary>
    public partial class Opening3DPreview : UserControl
    {
        public Opening3DPreview()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// The choice of the group that a window's configurations are narrowed to, with the button
    /// that opens the groups; its DataContext is the window's group filter.
    /// </summary>
    public partial class ConfigurationGroupCombobox : UserControl
    {
        public ConfigurationGroupCombobox()
        {
            InitializeComponent();
        }
    }
}

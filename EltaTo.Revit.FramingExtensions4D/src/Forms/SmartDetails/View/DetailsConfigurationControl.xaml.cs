using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// The choices above a smart details configuration: the host category and the group of the
    /// configurations offered.
    /// </summary>
    public partial class DetailsConfigurationControl : UserControl
    {
        public DetailsConfigurationControl()
        {
            InitializeComponent();
        }
    }
}

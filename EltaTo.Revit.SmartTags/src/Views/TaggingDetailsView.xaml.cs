/*
 * Code-behind for the TaggingRuleDetailsView XAML view, whose constructor only loads its markup
 * through InitializeComponent.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace EltaTo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for TaggingDetailsView.xaml
    /// </summary>
    public partial class TaggingRuleDetailsView
    {
        public TaggingRuleDetailsView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF view whose constructor only loads its XAML layout by calling
 * InitializeComponent.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Interaction logic for MarkingConfigTabObsolete.xaml
    /// </summary>
    public partial class MarkingConfigTabObsolete
    {
        public MarkingConfigTabObsolete()
        {
            this.InitializeComponent();
        }
    }
}

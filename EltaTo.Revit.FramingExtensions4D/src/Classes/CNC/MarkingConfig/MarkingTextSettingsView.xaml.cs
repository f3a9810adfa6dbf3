namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Interaction logic for MarkingTextSettingsView.xaml
    /// </summary>
    public partial class MarkingTextSettingsView
    {
        /// <summary>
        /// Loads the XAML text settings layout.
        /// </summary>
        public MarkingTextSettingsView()
        {
            this.InitializeComponent();
        }
    }
}

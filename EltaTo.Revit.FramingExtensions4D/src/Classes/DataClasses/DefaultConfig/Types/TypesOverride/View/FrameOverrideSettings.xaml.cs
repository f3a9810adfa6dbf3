/*
 * Code-behind for the FrameOverrideSettings user control; its constructor only loads the control's
 * XAML markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Interaction logic for FrameOverrideSettings.xaml
    /// </summary>
    public partial class FrameOverrideSettings : UserControl
    {
        public FrameOverrideSettings()
        {
            InitializeComponent();
        }
    }
}

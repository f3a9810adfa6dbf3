/*
 * Code-behind for the FrameOverrideGroup user control; its constructor only loads the control's
 * XAML markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Interaction logic for FrameOverrideGroup.xaml
    /// </summary>
    public partial class FrameOverrideGroup : UserControl
    {
        public FrameOverrideGroup()
        {
            InitializeComponent();
        }
    }
}

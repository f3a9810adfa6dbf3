/*
 * Code-behind for the TypeAndPreconditions user control; its constructor only loads the control's
 * XAML markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Interaction logic for TypeAndPreconditions.xaml
    /// </summary>
    public partial class TypeAndPreconditions : UserControl
    {
        public TypeAndPreconditions()
        {
            InitializeComponent();
        }
    }
}

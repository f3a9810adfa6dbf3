/*
 * Code-behind that only loads the XAML of this user control and holds no logic of its own.
 */
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for Controls.xaml
    /// </summary>
    public partial class Controls : UserControl
    {
        public Controls()
        {
            this.InitializeComponent();
        }
    }

}

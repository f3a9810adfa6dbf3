/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates
{
    /// <summary>
    /// Interaction logic for SAPrimarySecondaryAssemblie.xaml
    /// </summary>
    public partial class SAPrimarySecondaryAssemblie : UserControl
    {
        public SAPrimarySecondaryAssemblie()
        {
            InitializeComponent();
        }
    }
}

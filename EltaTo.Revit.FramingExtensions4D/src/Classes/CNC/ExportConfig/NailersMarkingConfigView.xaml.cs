/*
 * Code-behind for a WPF user control whose layout lives in XAML; the constructor only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for NailersMarkingConfigView.xaml
    /// </summary>
    public partial class NailersMarkingConfigView : UserControl
    {
        public NailersMarkingConfigView()
        {
            InitializeComponent();
        }
    }
}

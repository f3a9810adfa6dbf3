/*
 * Code-behind for a WPF user control whose constructor does one thing: it loads the content
 * defined in its XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for ConnectionElement.xaml
    /// </summary>
    public partial class ConnectionElement : UserControl
    {
        public ConnectionElement()
        {
            InitializeComponent();
        }
    }
}

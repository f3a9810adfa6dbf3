/*
 * Code-behind for the Leader WPF user control; the constructor only loads its XAML and adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace EltaTo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for Leader.xaml
    /// </summary>
    public partial class Leader : UserControl
    {
        public Leader()
        {
            InitializeComponent();
        }
    }
}

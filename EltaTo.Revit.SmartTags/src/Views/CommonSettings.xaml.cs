/*
 * Code-behind for the CommonSettings WPF user control; the constructor only loads its XAML and
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace EltaTo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for CommonSettings.xaml
    /// </summary>
    public partial class CommonSettings : UserControl
    {
        public CommonSettings()
        {
            InitializeComponent();
        }
    }
}

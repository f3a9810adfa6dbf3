/*
 * Code-behind for the PreferredPosition WPF user control; the constructor only loads its XAML and
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace EltaTo.Revit.SmartTags.Views
{
    /// <summary>
    /// Interaction logic for PreferredPosition.xaml
    /// </summary>
    public partial class PreferredPosition : UserControl
    {
        public PreferredPosition()
        {
            InitializeComponent();
        }
    }
}

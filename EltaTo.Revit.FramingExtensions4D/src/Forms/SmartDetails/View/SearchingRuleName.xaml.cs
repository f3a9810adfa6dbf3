/*
 * Code-behind for a WPF user control whose constructor does one thing: it loads the content
 * defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for SearchingRuleName.xaml
    /// </summary>
    public partial class SearchingRuleName : UserControl
    {
        public SearchingRuleName()
        {
            InitializeComponent();
        }
    }
}

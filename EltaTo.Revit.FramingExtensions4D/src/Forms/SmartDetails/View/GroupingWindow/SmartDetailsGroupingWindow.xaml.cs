/*
 * Hosts a grouping user control whose layout comes from its XAML, and declares an empty
 * data-template class with only a default constructor.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.GroupingWindow
{
    /// <summary>
    /// Interaction logic for SmartDetailsGroupingWindow.xaml
    /// </summary>
    public partial class SmartDetailsGroupingWindow : UserControl
    {
        public SmartDetailsGroupingWindow()
        {
            InitializeComponent();
        }
    }
    /// <summary>
    /// Holds no state, and its constructor does nothing.
    /// </summary>
    class SmartDetailsGroupingWindowDataTemplate
    {
        public SmartDetailsGroupingWindowDataTemplate()
        {
        }
    }
}

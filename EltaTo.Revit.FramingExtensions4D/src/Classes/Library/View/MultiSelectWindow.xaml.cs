/*
 * Code-behind for a multi-select window that calls Preloader.Load before InitializeComponent
 * builds its XAML.
 */
using System.Windows;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectWindow.xaml
    /// </summary>
    public partial class MultiSelectWindow
    {

        public MultiSelectWindow()
        {
            Preloader.Load();

            InitializeComponent();
        }
    }
}

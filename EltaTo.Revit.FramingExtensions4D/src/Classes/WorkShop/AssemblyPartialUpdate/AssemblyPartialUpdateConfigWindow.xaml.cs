/*
 * Code-behind for the partial-update settings dialog; the constructor calls Preloader.Load before
 * InitializeComponent, so it runs before the XAML content is built.
 */
using System.Windows;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// Interaction logic for AssemblyPartialUpdateConfigWindow.xaml
    /// </summary>
    public partial class AssemblyPartialUpdateConfigWindow : Window
    {
        public AssemblyPartialUpdateConfigWindow()
        {
            Preloader.Load();
            InitializeComponent();
        }
    }
}

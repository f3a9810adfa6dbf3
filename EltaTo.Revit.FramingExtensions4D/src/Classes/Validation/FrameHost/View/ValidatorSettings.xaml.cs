/*
 * Settings dialog window. The preloader is called before the XAML is loaded. OK sets DialogResult
 * to true, so ShowDialog returns true. On load, the window becomes resizable with a grip.
 * SizeToContent switches to Manual, so the size the content produced becomes the starting size.
 */
using System.Windows;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for ValidatorSettings.xaml
    /// </summary>
    public partial class ValidatorSettings : Window
    {
        public ValidatorSettings()
        {
            Preloader.Load();
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ValidatorSettings_OnLoaded(object sender, RoutedEventArgs e)
        {
            ResizeMode = ResizeMode.CanResizeWithGrip;
            SizeToContent = SizeToContent.Manual;
        }
    }
}

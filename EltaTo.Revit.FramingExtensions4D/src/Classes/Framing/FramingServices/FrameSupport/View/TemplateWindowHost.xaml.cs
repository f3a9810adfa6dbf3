/*
 * Code-behind for the dialog host window: OK sets DialogResult to true so ShowDialog reports
 * acceptance, and ShowOnlyCloseButton hides Cancel and relabels OK as a localized Close.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Ac.Mui;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View
{
    public partial class TemplateWindowHost
    {
        public TemplateWindowHost()
        {
            Preloader.Load();
            InitializeComponent();
        }

        void ButtonOkOnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window already closes it in WPF.
            DialogResult = true;
            Close();
        }

        public void ShowOnlyCloseButton()
        {
            buttonCancel.Visibility = Visibility.Collapsed;
            ButtonOk.Content = Localization.GetString("globalCaptionClose");
        }
    }
}

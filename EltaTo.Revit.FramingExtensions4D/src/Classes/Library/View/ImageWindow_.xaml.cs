/*
 * Code-behind for a WPF window that calls Preloader.Load before InitializeComponent. After its
 * content first renders, it switches to manual sizing and caps the height at 800; its cancel
 * handler closes it.
 */
using System;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for ImageWindow .xaml
    /// </summary>
    public partial class ImageWindow
    {
        public ImageWindow()
        {
            EltaTo.Wpf.Preload.Preloader.Load();
            InitializeComponent();
            ContentRendered += OnContentRendered;
        }

        private void OnContentRendered(object sender, EventArgs e)
        {
            SizeToContent = SizeToContent.Manual;

            if (Height > 800)
            {
                Height = 800;
            }
        }

        void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

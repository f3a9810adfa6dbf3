/*
 * Window code-behind that runs the preloader before building its XAML and, when the mouse leaves
 * the window, makes the Revit owner window active again.
 */
using EltaTo.Common.UI;
using EltaTo.Wpf.Preload;
using System;
using System.Runtime.InteropServices;
using System.Windows.Input;


namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// Interaction logic for SpliSinglePartForm.xaml
    /// </summary>
    public partial class SpliSinglePartForm
    {

        [DllImport("user32.dll")]
        public static extern int SetActiveWindow(IntPtr hwnd);

       

        public SpliSinglePartForm()
        {
            Preloader.Load();

            InitializeComponent();
        }


        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Any exception from the handle lookup or the native call is swallowed, so leaving
                // the window never throws.
                SetActiveWindow(new RevitOwnerWindowHandler().Handle);
            }
            catch { }
        }
    }
}

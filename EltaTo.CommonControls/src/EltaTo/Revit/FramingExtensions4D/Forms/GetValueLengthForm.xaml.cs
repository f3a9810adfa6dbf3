/*
 * Code-behind for a WPF dialog that exposes a length value and a Revit document for binding, and
 * closes with a true or false dialog result from its OK and Cancel buttons.
 */
using System.Windows;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Wpf.Preload;
using Ac;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class GetValueLength
    {
        public double ApiLengthValue { get; set; }
        public Document Doc { get; set; }

        public GetValueLength()
        {
            Wpf.Preload.Preloader.Load();
            InitializeComponent();
            // Binding to the window itself lets the XAML read and write ApiLengthValue and Doc
            // directly.
            DataContext = this;
                
        }

        #region Command Execution

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        

    #endregion
    }
}

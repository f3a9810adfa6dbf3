/*
 * A dialog that shows layouts in a list box and, when closed through its handler, reports the
 * selected item to the caller through a property.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View
{
    /// <summary>
    /// Interaction logic for CopyLayout.xaml
    /// </summary>
    public partial class CopyLayout : Window
    {
        public CopyLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This stays null when nothing of this type is selected, even though the dialog result is
        /// still set to true.
        /// </summary>
        public CustomConnectionBaseBase SelectedLayout { get; private set; }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            if ((ConfigurationsListBox.SelectedItem as CustomConnectionBaseBase) is CustomConnectionBaseBase selected)
            {
                SelectedLayout = selected;
            }
            DialogResult = true;
            Close();
        }

    }
}

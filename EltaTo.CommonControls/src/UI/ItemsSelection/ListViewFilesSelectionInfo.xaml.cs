using System;
using System.Windows;

namespace EltaTo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// A list of files to tick, with a file of its own above it; the view model behind it reads
    /// the ticks and saves them on OK.
    /// </summary>
    public partial class ListViewFilesSelectionInfo : Window
    {
        public ListViewFilesSelectionInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called after any tick is set or taken off.
        /// </summary>
        public Action OnUnchecked { get; set; }

        private void OnCheckBoxClick(object sender, RoutedEventArgs e)
        {
            OnUnchecked?.Invoke();
        }

        /// <summary>
        /// OK confirms the dialog; the view model's command closes it after that.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Interaction logic for MultiSelectEditableItemsControl.xaml
    /// </summary>
    public partial class MultiSelectEditableItemsControl : UserControl
    {
        public MultiSelectEditableItemsControl()
        {
            InitializeComponent();
        }

        void DataGrid_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                //For some unknown reason DataGrid column width does not adjust so do the width sizing manually
                dg.Columns[0].Width = new DataGridLength(0);
                dg.UpdateLayout();
                dg.Columns[0].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            }
            catch
            {
                // ignored
            }
        }
    }
}

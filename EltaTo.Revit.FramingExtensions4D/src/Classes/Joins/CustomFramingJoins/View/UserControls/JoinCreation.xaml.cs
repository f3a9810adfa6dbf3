/*
 * Join creation control whose only logic numbers the rows of its data grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// Interaction logic for JoinCreation.xaml
    /// </summary>
    public partial class JoinCreation : UserControl
    {
        public JoinCreation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives the loading row its 1-based number, then renumbers every generated row, since
        /// adding or removing rows shifts the rest. Rows with no container yet come back as null
        /// and are skipped.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
            try
            {
                for (int i = 0; i < dg.Items.Count; i++)
                {
                    DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row is not null)
                    {
                        row.Header = (row.GetIndex() + 1).ToString();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void Dg_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}

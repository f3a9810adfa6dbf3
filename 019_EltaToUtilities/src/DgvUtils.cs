using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Utilities
{
    public static class DgvUtils
    {
        /// <summary>
        /// Writes into the label how many rows the grid shows: visible rows, without the row for
        /// new entries.
        /// </summary>
        public static void SetDataGridViewRowCount(DataGridView dataGridView, Label label)
        {
            label.Text = dataGridView.Rows.Cast<DataGridViewRow>().Count(row => row.Visible && !row.IsNewRow).ToString();
        }

        /// <summary>
        /// The selected rows, top first.
        /// </summary>
        public static List<DataGridViewRow> GetSelectedRows(DataGridView dataGridView)
        {
            return dataGridView.SelectedRows.Cast<DataGridViewRow>().OrderBy(row => row.Index).ToList();
        }
    }
}

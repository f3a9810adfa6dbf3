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
        /// The columns that hold a selected cell, each once, in the order the cells were selected.
        /// </summary>
        public static List<DataGridViewColumn> GetSelectedColumns(DataGridView dataGridView)
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct().ToList();
        }

        /// <summary>
        /// The rows that hold a selected cell, each once: a partly selected row counts.
        /// </summary>
        public static List<DataGridViewRow> GetSelectedRowsByCells(DataGridView dataGridView)
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
        }

        /// <summary>
        /// True when no selected cell is read-only (also for an empty selection).
        /// </summary>
        public static bool AllCellsNotReadOnly(DataGridView dataGridView)
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().All(cell => !cell.ReadOnly);
        }

        /// <summary>
        /// Fits the visible columns (those named, or all when no names are given) to their header
        /// and cells, each no wider than the given percent of the grid's width once the grid has
        /// one.
        /// </summary>
        public static void SetAutoColumnWidths(DataGridView dataGridView, IList<string> columnNames, int maxWidthPercent)
        {
            int maxWidth = dataGridView.ClientSize.Width * maxWidthPercent / 100;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (!column.Visible || (columnNames != null && !columnNames.Contains(column.Name)))
                {
                    continue;
                }
                int width = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                column.Width = maxWidth > 0 ? System.Math.Min(width, maxWidth) : width;
            }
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

using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// Helpers for the data sets the quantity screens show.
    /// </summary>
    public static class MyDataSet
    {
        /// <summary>
        /// A DataView row filter that matches the field's value: "[Field]='value'" with quotes
        /// doubled, or "[Field] IS NULL" for an empty (null or DBNull) value.
        /// </summary>
        public static string GetString4RowFilter(string fieldName, object value)
        {
            string field = "[" + fieldName.Replace("]", "\\]") + "]";
            if (value == null || value is DBNull)
                return field + " IS NULL";

            return field + "='" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Narrows the grid's view to the rows that hold the selected cells' values: in each
        /// column one of its selected values, in every column with a selected cell; the view's
        /// filter so far stays in force.
        /// </summary>
        public static void FilterBySelectedData(ref ToolStripMenuItem menuItem, DataGridView dataGridView)
        {
            DataView view = dataGridView.DataSource as DataView ?? (dataGridView.DataSource as DataTable)?.DefaultView;
            if (view == null || dataGridView.SelectedCells.Count == 0)
                return;

            var columnFilters = dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .GroupBy(cell => dataGridView.Columns[cell.ColumnIndex].DataPropertyName)
                .Select(column => "(" + string.Join(" OR ", column.Select(cell => GetString4RowFilter(column.Key, cell.Value)).Distinct()) + ")")
                .ToList();
            if (!string.IsNullOrEmpty(view.RowFilter))
                columnFilters.Insert(0, "(" + view.RowFilter + ")");

            view.RowFilter = string.Join(" AND ", columnFilters);
        }
    }
}

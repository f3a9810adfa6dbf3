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

        /// <summary>
        /// Narrows the grid's view to one row for each distinct value of the selected cells'
        /// column: the first row holding each value, in the view's order, told apart by its "Id";
        /// the view's filter so far stays in force. Nothing changes unless the selected cells share
        /// one column and the rows have an "Id".
        /// </summary>
        public static void DistinctFilter(ref ToolStripMenuItem menuItem, DataGridView dataGridView)
        {
            DataView view = dataGridView.DataSource as DataView ?? (dataGridView.DataSource as DataTable)?.DefaultView;
            var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => dataGridView.Columns[cell.ColumnIndex].DataPropertyName).Distinct().ToList();
            if (view == null || columns.Count != 1 || !view.Table.Columns.Contains(columns[0]) || !view.Table.Columns.Contains("Id"))
                return;

            string column = columns[0];
            var firstRows = view.Cast<DataRowView>()
                .GroupBy(row => GetString4RowFilter(column, row[column]))
                .Select(group => GetString4RowFilter("Id", group.First()["Id"]))
                .ToList();
            var filters = new System.Collections.Generic.List<string>();
            if (!string.IsNullOrEmpty(view.RowFilter))
                filters.Add("(" + view.RowFilter + ")");
            filters.Add(firstRows.Count == 0 ? "1=0" : "(" + string.Join(" OR ", firstRows) + ")");
            view.RowFilter = string.Join(" AND ", filters);
        }
    }
}

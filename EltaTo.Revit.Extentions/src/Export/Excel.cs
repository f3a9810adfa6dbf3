using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Export
{
    /// <summary>
    /// A grid written to a file that Excel opens.
    /// </summary>
    public static class Excel
    {
        /// <summary>
        /// Asks for a file name and writes the grid's visible columns, in display order, to it as
        /// comma-separated text: the headers first, then one line per visible row. Nothing is
        /// written when the user cancels.
        /// </summary>
        public static void ExportToExcel(DataGridView dataGridView)
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                File.WriteAllText(dialog.FileName, ToCsv(dataGridView), Encoding.UTF8);
            }
        }

        private static string ToCsv(DataGridView dataGridView)
        {
            var columns = new System.Collections.Generic.List<DataGridViewColumn>();
            for (DataGridViewColumn column = dataGridView.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                 column != null;
                 column = dataGridView.Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None))
                columns.Add(column);

            var text = new StringBuilder();
            text.AppendLine(string.Join(",", columns.Select(column => Quote(column.HeaderText))));
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (!row.Visible || row.IsNewRow)
                    continue;
                text.AppendLine(string.Join(",", columns.Select(column => Quote(System.Convert.ToString(row.Cells[column.Index].Value, CultureInfo.InvariantCulture)))));
            }

            return text.ToString();
        }

        private static string Quote(string value)
        {
            value = value ?? string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}

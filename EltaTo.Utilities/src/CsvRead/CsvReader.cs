using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EltaTo.Utilities.CsvRead
{
    /// <summary>
    /// Reads CSV files that hold several tables one below the other, each starting at a line of its
    /// column names.
    /// </summary>
    public static class CsvReader
    {
        /// <summary>
        /// The rows of each table whose column names (tablesColumns, compared with or without case)
        /// head a line of the file, in the order of tablesColumns; a table not in the file is left
        /// out. A row is a table column name to cell text (trimmed) map; a row ends the table when
        /// it is empty. Empty cells are null with emptyCellsAsNull, else "".
        /// </summary>
        public static List<List<Dictionary<string, object>>> ReadMultipleFromFile(string path, List<List<string>> tablesColumns,
            bool caseSensitiveColumnNames, string separator, bool emptyCellsAsNull)
        {
            var comparison = caseSensitiveColumnNames ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            var tables = new Dictionary<int, List<Dictionary<string, object>>>();
            List<string> columns = null;
            List<Dictionary<string, object>> rows = null;

            foreach (var line in File.ReadAllLines(path))
            {
                var cells = line.Split(new[] { separator }, StringSplitOptions.None).Select(x => x.Trim()).ToList();
                var tableIndex = tablesColumns.FindIndex(x => x.Count == cells.Count && x.SequenceEqual(cells, comparison));
                if (tableIndex >= 0)
                {
                    columns = tablesColumns[tableIndex];
                    rows = new List<Dictionary<string, object>>();
                    tables[tableIndex] = rows;
                    continue;
                }

                if (cells.All(string.IsNullOrEmpty))
                {
                    rows = null;
                    continue;
                }

                if (rows == null)
                    continue;

                var row = new Dictionary<string, object>();
                for (var i = 0; i < columns.Count; i++)
                {
                    var cell = i < cells.Count ? cells[i] : "";
                    row[columns[i]] = cell.Length == 0 && emptyCellsAsNull ? null : cell;
                }

                rows.Add(row);
            }

            return tables.OrderBy(x => x.Key).Select(x => x.Value).ToList();
        }
    }
}

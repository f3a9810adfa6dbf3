using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Common.Controls;
using EltaTo.Revit.Extentions.Common.Controls.Modify3.Classes;

namespace EltaTo.Revit.Extentions.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>
        /// The text of a data cell's value; the default value for an empty cell (null or DBNull).
        /// </summary>
        public static string GetStringValue(this object value, string defaultValue = "")
        {
            if (value == null || value is DBNull)
                return defaultValue;

            return Convert.ToString(value);
        }

        /// <summary>
        /// The row filter of a tree path: the tags are collected from the selected node up, so the
        /// filter lists them the other way round, the top grouping level first.
        /// </summary>
        public static List<KeyValue> GetKeyValueList4RowFilter(this List<BidBrowserTreeViewTag> tags)
        {
            return tags.AsEnumerable().Reverse().Select(tag => new KeyValue(tag.FieldName, tag.Value)).ToList();
        }

        /// <summary>
        /// Same as for the browser tags, for the tags of the openings tree.
        /// </summary>
        public static List<KeyValue> GetKeyValueList4RowFilter(this List<TreeViewTag> tags)
        {
            return tags.AsEnumerable().Reverse().Select(tag => new KeyValue(tag.FieldName, tag.Value)).ToList();
        }

        /// <summary>
        /// The sort expression of a data view for the columns, in order: "[A], [B]".
        /// </summary>
        public static string GetSortString4DataView(List<string> fields)
        {
            return string.Join(", ", fields.Select(field => "[" + field.Replace("]", "\\]") + "]"));
        }

        /// <summary>
        /// Whether the table has the column; with ignoreCase the name may differ in case.
        /// </summary>
        public static bool Contains(this System.Data.DataColumnCollection columns, string name, bool ignoreCase)
        {
            return columns.Cast<System.Data.DataColumn>().Any(column => string.Equals(column.ColumnName, name, ignoreCase ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal));
        }

        /// <summary>
        /// The text made fit to stand between single quotes in a DataView filter: each quote
        /// doubled, so that "O'Neil" gives "O''Neil".
        /// </summary>
        public static string SqlEncode(this string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// The row's yes/no value in the column: false for an empty cell.
        /// </summary>
        public static bool GetValueBool(System.Data.DataRow row, string columnName)
        {
            return row[columnName] is bool value && value;
        }
    }
}

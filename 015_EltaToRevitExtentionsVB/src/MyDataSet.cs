using System;
using System.Globalization;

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
    }
}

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
        /// The text made fit to stand between single quotes in a DataView filter: each quote
        /// doubled, so that "O'Neil" gives "O''Neil".
        /// </summary>
        public static string SqlEncode(this string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}

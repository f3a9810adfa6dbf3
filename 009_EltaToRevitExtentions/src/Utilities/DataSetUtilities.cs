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
        /// The text made safe to stand between single quotes in a row filter: each quote doubled.
        /// </summary>
        public static string SqlEncode(this string value)
        {
            return value.Replace("'", "''");
        }
    }
}

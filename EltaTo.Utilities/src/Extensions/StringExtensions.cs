namespace EltaTo.Utilities.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text with its first letter in upper case ("metric" gives "Metric"); an empty or
        /// null text as it is.
        /// </summary>
        public static string FirstLetterToUpper(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}

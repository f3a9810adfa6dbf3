using System.Globalization;

namespace EltaTo.Revit.UnitUtilities.HelperUtilities
{
    /// <summary>
    /// Splits lengths written in feet and fractional inches (5' - 3") into their parts.
    /// </summary>
    public static class FeetFractionalInchesTextUtils
    {
        /// <summary>
        /// The feet part with its symbol: "5'" from "5' - 3\"".
        /// </summary>
        public static string GetFeetsPartFromFeetFractionalInches(this string text)
        {
            var index = text.IndexOf('\'');
            return index < 0 ? string.Empty : text.Substring(0, index + 1).Trim();
        }

        /// <summary>
        /// The inches part with its symbol: "3\"" from "5' - 3\"".
        /// </summary>
        public static string GetInchesPartFromFeetFractionalInches(this string text)
        {
            var index = text.IndexOf('\'');
            var inches = index < 0 ? text : text.Substring(index + 1);
            return inches.Trim().TrimStart('-').Trim();
        }

        /// <summary>
        /// The whole number left when the feet and inch symbols are taken away: 5 from "5'".
        /// </summary>
        public static int RemoveInchFeetSymbol(this object value)
        {
            var text = value.ToString().Replace("'", string.Empty).Replace("\"", string.Empty).Trim();
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}

/*
 * Reads an upper limit for a numeric up-down control from a semicolon-separated string, taking the
 * first entry that starts with "maximum" in any casing. A null input, or a string without such an
 * entry, gives 999.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    /// <summary>
    /// ValueConversion only declares the expected types; Convert still accepts any value and calls
    /// ToString on it.
    /// </summary>
    [ValueConversion(typeof(string), typeof(int))]
    public class IntegerUpDownMaxConverter : MarkupExtension, IValueConverter
    {
        public IntegerUpDownMaxConverter() { }
        public object Convert(object value, Type targetType, object parameter,
             System.Globalization.CultureInfo culture)
        {
            int result = 999;
            try
            {
                if (value != null)
                {
                    // Entries are not trimmed, so " Maximum5" with a leading space is not found.
                    // Example: "Minimum1;Maximum10" picks "Maximum10", and the remaining "10"
                    // yields 10.
                    var maximumEntry = value.ToString().Split(';').FirstOrDefault(x => x.ToLower().StartsWith("maximum"));
                    if (!string.IsNullOrWhiteSpace(maximumEntry))
                    {
                        // The prefix is removed by length so any casing parses, and a failed
                        // parse yields 0, not 999.
                        int.TryParse(maximumEntry.Substring("maximum".Length), out result);

                    }
                }
            }
            catch { }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
             System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

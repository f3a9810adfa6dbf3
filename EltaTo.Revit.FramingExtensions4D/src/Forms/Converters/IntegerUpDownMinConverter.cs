/*
 * Reads a lower limit for a numeric up-down control from a semicolon-separated string, taking the
 * first entry that starts with "minimum" in any casing. Both a missing entry and a failed parse
 * give 0, so the two cases can't be told apart.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    /// <summary>
    /// ValueConversion only declares the expected types; any value is accepted and turned into text
    /// with ToString.
    /// </summary>
    [ValueConversion(typeof(string), typeof(int))]
    public class IntegerUpDownMinConverter : MarkupExtension, IValueConverter
    {
        public IntegerUpDownMinConverter() { }
        public object Convert(object value, Type targetType, object parameter,
             System.Globalization.CultureInfo culture)
        {
            int result = 0;
            try
            {
                if (value != null)
                {
                    // Example: "Minimum-5;Maximum10" leaves "-5", which int.TryParse accepts with
                    // its sign, giving -5. Entries with leading spaces don't match.
                    var minimumEntry = value.ToString().Split(';').FirstOrDefault(x => x.ToLower().StartsWith("minimum"));
                    if (!string.IsNullOrWhiteSpace(minimumEntry))
                    {
                        // The prefix is removed by length so any casing parses.
                        int.TryParse(minimumEntry.Substring("minimum".Length), out result);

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

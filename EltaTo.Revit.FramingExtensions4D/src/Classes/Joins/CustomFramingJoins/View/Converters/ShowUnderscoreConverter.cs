/*
 * Escapes underscores so WPF access-key processing shows them literally, and reverses the escaping
 * on the way back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class ShowUnderscoreConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string val) return null;

            // WPF reads a single underscore as an access-key marker, so "A_B" becomes "A__B" and
            // displays as A_B.
            return val.Replace("_", "__");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string, including null, converts to null in both directions.
            if (value is not string val) return null;

            return val.Replace("__", "_");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

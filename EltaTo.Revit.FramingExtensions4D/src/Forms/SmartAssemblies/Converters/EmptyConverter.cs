/*
 * Value converter that returns its input unchanged in both directions, ignoring target type,
 * parameter and culture.
 */
using System.Globalization;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters
{
    public class EmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

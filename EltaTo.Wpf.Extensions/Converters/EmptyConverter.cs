using System;
using System.Globalization;
using System.Windows.Data;

namespace EltaTo.Wpf.Extensions.Converters
{
    /// <summary>
    /// Passes the value through unchanged, both ways.
    /// </summary>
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

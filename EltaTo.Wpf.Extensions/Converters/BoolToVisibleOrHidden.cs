using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EltaTo.Wpf.Extensions.Converters
{
    /// <summary>
    /// True shows the element, false hides it and keeps its place in the layout.
    /// </summary>
    public class BoolToVisibleOrHidden : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility.Visible;
        }
    }
}

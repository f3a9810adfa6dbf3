using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EltaTo.Wpf.Controls.Forms
{
    /// <summary>
    /// Turns a list's ActualWidth into the width of its items: the list's width less the room of
    /// its vertical scroll bar, so that the items fill a row without a horizontal scroll bar.
    /// </summary>
    public class ActualWidthCalculate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double actualWidth) || double.IsNaN(actualWidth))
            {
                return Binding.DoNothing;
            }

            return Math.Max(0, actualWidth - SystemParameters.VerticalScrollBarWidth);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

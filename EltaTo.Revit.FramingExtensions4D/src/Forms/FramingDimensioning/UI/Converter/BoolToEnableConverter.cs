/*
 * Passes a boxed bool through a WPF binding as the result. Null or a non-bool input makes the
 * unboxing cast throw, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    public class BoolToEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
                return (bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

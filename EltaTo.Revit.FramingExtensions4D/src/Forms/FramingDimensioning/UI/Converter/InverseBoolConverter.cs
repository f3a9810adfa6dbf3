/*
 * Negates a bool in both binding directions, so a two-way binding stays symmetric. Null or a
 * non-bool value makes the unboxing cast throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}

/*
 * An identity converter for WPF bindings: both directions return the incoming value unchanged,
 * including null, so it accepts a value of any type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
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

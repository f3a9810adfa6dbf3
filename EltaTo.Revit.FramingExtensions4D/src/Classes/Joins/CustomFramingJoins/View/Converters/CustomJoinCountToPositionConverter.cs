/*
 * Turns a nullable boolean binding value into a plain boolean in which null counts as true. A
 * non-null value that is not a bool makes the unboxing cast throw, and converting back is not
 * supported.
 */
using System;

using System.Windows;

using System.Windows.Data;



using System.Globalization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.Converters
{
    public class CustomJoinCountToPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || (bool)value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Value converter that gives a fixed preview width of 600 for any input. It works only one way and
 * can be used inline as a markup extension, because ProvideValue returns the converter itself.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class CustomJoinPreviewWidthConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is null ? 600 : 600;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("CustomJoinPreviewWidthConverter is a OneWay converter.");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

/*
 * Converts a bound value to display text through TranslationUtilities.GetMultilanguageString; the
 * conversion is one-way.
 */
using EltaTo.Revit.Extentions.Utilities;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class EnumTranslate : MarkupExtension, IValueConverter
    {
        public EnumTranslate() { }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return TranslationUtilities.GetMultilanguageString(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue tells the binding engine that no value was produced, so the source is
            // left as it is.
            return DependencyProperty.UnsetValue;
        }
        /// <summary>
        /// Returning itself lets XAML use the converter inline without a resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

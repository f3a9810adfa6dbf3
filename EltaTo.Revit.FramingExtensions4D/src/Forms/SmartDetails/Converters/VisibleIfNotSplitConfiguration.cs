/*
 * Turns a bound value into a WPF Visibility for one-way bindings, depending only on whether the
 * value is a split configuration.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    /// <summary>
    /// Collapses the element for split configurations; any other value, or an exception, gives
    /// Visible.
    /// </summary>
    public class VisibleIfNotSplitConfiguration : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Returning this instance lets XAML use the converter inline as a markup extension, with
        /// no resource declaration.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            { 
                // Null or non-configuration values fail the pattern match and fall through to
                // Visible.
                if (value is SmartDetailsConfiguration config) return config.IsSplitConfiguration() ? Visibility.Collapsed : Visibility.Visible;
            }
            catch { }
            return Visibility.Visible;
        }

        /// <summary>
        /// Throws, so any binding that writes back through this converter fails.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) 
        {
            throw new NotImplementedException();
        }
    }
}

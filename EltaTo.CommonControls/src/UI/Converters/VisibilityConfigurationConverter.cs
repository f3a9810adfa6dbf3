/*
 * WPF converter that shows an element only when the bound PathType value equals the PathType given
 * as ConverterParameter. Every other case collapses the element.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Common.DTO;

namespace EltaTo.CommonControls.UI.Converters {
    public class VisibilityConfigurationConverter : MarkupExtension, IValueConverter {

        public PathType PathType { set; get; }

        public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {

            // ConverterParameter must be a PathType, because this cast is outside the try; the
            // value is stored on the instance on every call.
            this.PathType=(PathType) parameter!;
                
            if (value == null) {
                return Visibility.Collapsed;
            }

            // A bound value that isn't a PathType fails the cast and is caught, which gives
            // Collapsed.
            try {
                
                    var commandStatus = (PathType) value;
                    
                    if (this.PathType == commandStatus) {
                        return Visibility.Visible;
                    }
            } catch {

            }

            return Visibility.Collapsed;
        }

        public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning itself lets the converter be used inline as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}

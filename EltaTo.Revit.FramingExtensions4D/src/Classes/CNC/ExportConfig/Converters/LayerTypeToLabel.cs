/*
 * WPF converter that turns a LayerType value into a localized label and can be used directly as a
 * XAML markup extension.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.ElementUtils;

// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.Converters
{

    public class LayerTypeToLabel : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Anything else, including null, UnsetValue, non-LayerType values and LayerType
                // members other than Interior and Exterior, falls through and is returned
                // unchanged.
                if (value != null && value != DependencyProperty.UnsetValue && value is LayerType)
                {
                    switch ((LayerType)value)
                    {
                        case LayerType.Interior: return Ac.Mui.Localization.GetString("labelInterior", "Interior");
                        case LayerType.Exterior: return Ac.Mui.Localization.GetString("labelExterior", "Exterior");
                    }
                }

            }
            catch
            {
                // ignored
            }

            return value;
        }

        /// <summary>
        /// Passes the value straight back, so a label is never turned back into a LayerType.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Returning this lets XAML use the instance as the converter without declaring a separate
        /// resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

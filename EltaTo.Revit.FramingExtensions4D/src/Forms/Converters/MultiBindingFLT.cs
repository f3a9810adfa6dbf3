/*
 * Filters an array of enumeration members, each holding a FrameLayerType, down to the layer types
 * not disabled in GLOBAL_SETTINGS, for a one-way multi-binding converter that is its own XAML
 * markup extension.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiBindingFLT : MarkupExtension, IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values[0] is EnumerationMember[] em)
                {
                    var disabled = GLOBAL_SETTINGS.GetDisabledLayerTypes();
                    return em
                    .Where(x => !disabled.Contains((FrameLayerType)x.Value))
                    .ToArray();

                }
            }
            catch
            {
            }

            // Reached when the first value is not an EnumerationMember array or the cast throws;
            // the first bound value then passes through unchanged.
            return values?.FirstOrDefault();
        }



        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

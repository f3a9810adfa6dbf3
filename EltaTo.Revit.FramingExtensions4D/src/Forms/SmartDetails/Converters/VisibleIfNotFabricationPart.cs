/*
 * Hides an element when its first bound value names a fabrication-part category. Otherwise it
 * returns Visible, including for empty input or when the lookup throws.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class VisibleIfNotFabricationPart : MarkupExtension, IMultiValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null && values.Length > 0)
                {
                    // Goes through ToString, so any value whose text is a supported category name
                    // works. A null entry throws here and the result falls back to Visible.
                    var builtInCategory = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[0].ToString());
                    if (SmartDetailSupportedCategories.IfFabricationParts(builtInCategory))
                    {
                        return Visibility.Collapsed; 
                    }
                }
            }
            catch { }
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

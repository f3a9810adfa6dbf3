/*
 * A multi-binding converter that shows a control only for structural framing rules whose
 * connection type makes IsLtJoins return false, and collapses it in every other case.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    public class VisibleIfStrFramingAnNotLOrTConnections : MarkupExtension, IMultiValueConverter
    {
        public VisibleIfStrFramingAnNotLOrTConnections()
        {
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension, without a
        /// resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // values[0] must be the SDRule, and values[1] something whose text names a
                // supported category.
                if (values != null && values.Length >= 2)
                {
                    long settinngCategory = (long)SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[1].ToString());
                    if(settinngCategory == (long)BuiltInCategory.OST_StructuralFraming)
                    {
                        // Missing connection settings make the comparison null == false, which is
                        // false, so the control stays collapsed.
                        if (values[0] is SDRule rule && rule.ConnTypeSettings?.ConnectionType.IsLtJoins() == false)
                            return Visibility.Visible;
                    }
                }
            }
            catch
            {
            }
            // Any other input shape, or an exception such as from a null category value, collapses
            // the control.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; writing back throws.
            throw new NotSupportedException();
        }
    }
}

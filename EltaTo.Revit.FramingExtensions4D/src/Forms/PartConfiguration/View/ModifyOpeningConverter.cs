/*
 * Multi-binding converter that returns the selected opening layer object from exactly three bound
 * values, with the converter parameter choosing which layer type to look for; it converts one way
 * only.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Linq;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    public class ModifyOpeningConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values,Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any count other than three, or a missing parameter, yields UnsetValue, so WPF treats
            // the binding as having produced no value.
            if (values.Length != 3 || parameter == null)
            {
                return DependencyProperty.UnsetValue;
            }

            string opening = (string)parameter;

            object results = DependencyProperty.UnsetValue;

            // An unrecognised parameter string keeps UnsetValue, while for either known one a
            // search that finds no selected item of that type returns null instead.
            switch (opening)
            {
                case "Sheathing":
                    results = values.OfType<SheathingOpeningLayers>().FirstOrDefault(x => x.IsSelected);

                    break;
                case "Paneling":
                    results = values.OfType<SheathingOpeningLayerSettings>().FirstOrDefault(x => x.IsSelected);

                    break;
            }

            return results;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning the instance itself lets XAML use the converter inline as a markup extension
        /// rather than through a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

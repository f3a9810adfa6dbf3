/*
 * Supplies the category lists that WPF multi-bindings show in detail-configuration combo boxes.
 * Convert looks only at the first bound value. A split configuration gets folder names built from
 * the split categories. Anything else, including an empty values array, falls through to the
 * host-category list, which is chosen by the global tool type. Because ProvideValue returns the
 * converter itself, it can be written inline in XAML.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Markup;

    public class AvailableCategoriesForDetailsConfigurationConverter : MarkupExtension,
        IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-configuration first value makes the null-conditional yield null, which
            // is not true, so it also falls through to the host-category list.
            if (values.Length > 0)
            {
                //2025.0.5 ЗАполняем только структурными категориями если у нас Сплиты
                if ((values[0] as SmartDetailsConfiguration)?.IsSplitConfiguration() == true)
                {
                    return Model.Configurations.ConfigurationsGroupingByCategory.GetCategoriesFolderNames(
                        Model.SmartDetailsGlobalSettings.GetSmartDetailsCategoriesForSplit(),
                        true);
                }
            }

            // Use for combobox on tabs for ASSIGN hosts and POSITION
            // get host category of assigned detail to host
            return GetSmartDetailsAvailableHostCategories();
        }

        /// <summary>
        /// The tool-type check comes first: MEP hanger tools get MEP system categories, and every
        /// other tool type gets structural categories.
        /// </summary>
        public static List<string> GetSmartDetailsAvailableHostCategories()
        {
            //2025.0.10
            if (Model.SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                return Model.Configurations.ConfigurationsGroupingByCategory.GetMepSystemsCategories();
            }

            return Model.Configurations.ConfigurationsGroupingByCategory.GetStructuralCategories();
        }

        /// <summary>
        /// Returns Revit built-in categories rather than display strings, copied into a new list.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsAvailableHostCategoriesBic()
        {
            return Model.Configurations.SmartDetailSupportedCategories
                .GetSmartDetailBasedToolSupportedHostCategories(false).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

/*
 * Pushes a configuration's built-in category into a rule's placement-sides and
 * connection-direction view models so their labels suit that category. The XAML converter does
 * this as a side effect of Convert and reports true whatever happens. The static overloads let
 * code apply the same update to one rule or to every rule of a configuration.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class PlacementSidesChangeLabelsForCategoriesConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Returning itself lets XAML use the converter inline, without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            { 
                // Expects the configuration in the first binding and the rule in the second. Any
                // further values are ignored.
                if (values.Length > 1)
                {
                    var config = values[0] as SmartDetailsConfiguration;
                    var rule = values[1] as SDRule;
                    if (config != null && rule != null)
                    {
                        SetConfigurationCategoryForUiPurposes(config, rule);
                    }
                }
            }
            catch { }
            // Always true, whether the update ran, was skipped for null inputs, or threw and was
            // swallowed.
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: bindings that write back would throw here.
            throw new NotImplementedException();
        }

        public static void SetConfigurationCategoryForUiPurposes(SmartDetailsConfiguration sdConfig)
        {
            if (sdConfig == null) return;
            // The category is computed once and reused for every rule in the loop.
            var bicOfConfiguration = sdConfig.GetBuiltInCategoryOfConfiguration();

            sdConfig.Rules
                .ForEachExt(rule =>
                {
                    rule.XAxis.PlacementSidesVm.SetConfigurationCategory(bicOfConfiguration);
                    rule.ConnTypeSettings.ConnectionDirectionsVm.SetConfigurationCategory(bicOfConfiguration);
                });
        }

        public static void SetConfigurationCategoryForUiPurposes(SmartDetailsConfiguration sdConfig, SDRule rule)
        {
            if (sdConfig == null || rule == null) return;
            var bicOfConfiguration = sdConfig.GetBuiltInCategoryOfConfiguration();
            rule.XAxis.PlacementSidesVm.SetConfigurationCategory(bicOfConfiguration);
            rule.ConnTypeSettings.ConnectionDirectionsVm.SetConfigurationCategory(bicOfConfiguration);
        }
    }
}

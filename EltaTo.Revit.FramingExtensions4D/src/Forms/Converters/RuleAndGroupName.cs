/*
 * Bundles the values of a multi-binding into one SDRuleWithGroupName object. The first value is
 * the SDRule, the second the group name and an optional third the smart-details configuration. A
 * new object is built on every conversion, so no result is shared with an earlier one.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class RuleAndGroupName : MarkupExtension, IMultiValueConverter
    {


        #region Constructors

        public RuleAndGroupName()
        {
        }

        #endregion

        #region Methods

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] != null)
                {
                    var ruleWithGroupName = new SDRuleWithGroupName();
                    ruleWithGroupName.rule = values[0] as SDRule;
                    // An as cast is used, so a second value that is not a string leaves Name null
                    // instead of throwing.
                    ruleWithGroupName.Name = values[1] as string;
                    if (values.Length > 2)
                    {
                        ruleWithGroupName.DetailsConfig = values[2] as SmartDetailsConfiguration;
                    }

                    return ruleWithGroupName;

                }
            }
            catch
            {
            }

            // When the rule is null, the second bound value, the name, is returned instead of a
            // bundle.
            return values[1];
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException("Not implemented");
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}

/*
 * Decides whether the fixed-number option on a rule's X axis is enabled, reading everything from
 * the SDRule bound as the first value. Unlike the array converter, it takes the connection type
 * from the rule's own connection settings and the final answer from the X axis flag. A non-rule
 * first value, or any thrown exception, leaves the control enabled.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Markup;

    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

    public class IsEnabledElementPositionLayoutFixedNumberConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length > 0)
                {
                    if (values[0] is SDRule rule)
                    {
                        // A rule without connection settings throws here, and the catch falls
                        // through to true.
                        var conType = rule.ConnTypeSettings.ConnectionType;
                        // Type not supported fixed rule
                        if (conType.IsVirtualIntersectionType() ||
                            conType == ConnectionType.VerticalConnections ||
                            conType == ConnectionType.HorizontalConnections ||
                            conType == ConnectionType.HorizontalRealIntersection)
                        {
                            return false;
                        }

                        // Max distance causes padding of line based element
                        if (rule.XAxis.LayoutRule == WorkShop.LayoutRule.fixedmaxdistance && rule.IsLineBasedRule())
                        {
                            return false;
                        }

                        // LayoutRule fixedstrings binding is not fixed number
                        if (rule.XAxis.IsEnabledFixedNumber == false)
                        {
                            return false;
                        }

                        // At this point IsEnabledFixedNumber is true, so this returns true; an
                        // axis whose flag reads false was already turned away above.
                        return rule.XAxis.IsEnabledFixedNumber;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Also the result for an empty values array.
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

/*
 * Decides whether the fixed-number control of an element position array is enabled. The expected
 * bindings are the rule, its connection type and a fallback flag. Disqualifying cases return
 * false. Otherwise the third value's flag is used, or true when that flag cannot be read.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Markup;

    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

    public class IsEnabledElementPositionArrayFixedNumberConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length > 0)
                {
                    if (values[0] is SDRule rule)
                    {
                        // The connection type comes from the second bound value, not from the
                        // rule. A missing or wrongly typed value throws, and the catch swallows
                        // it, skipping the remaining checks.
                        var conType = (ConnectionType)values[1];
                        // Type not supported fixed rule
                        if (conType == ConnectionType.VerticalConnections ||
                            conType == ConnectionType.HorizontalConnections ||
                            conType == ConnectionType.HorizontalRealIntersection)
                        {
                            return false;
                        }

                        // Max distance causes padding of line based element
                        if (rule.YAxis.YLayoutRule == LayoutRule.fixedmaxdistance && rule.IsLineBasedRule())
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            try
            {
                // Reached when no disqualifying case applied. If fewer than three values are bound
                // or the third is not a bool, the exception is ignored and the control stays
                // enabled.
                return (bool)values[2];
            }
            catch
            {
                // ignored
            }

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

/*
 * Returns values[2] as a bool only when IsDiagonalSettingEnabledConverter allows diagonal settings
 * for the item and connection in values[0] and values[1]. Otherwise it returns false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public class IsDiagonalSettingOffsetsEnabledConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The same array is passed on. The inner converter reads only the first two
                // entries, so values[2] is left for this check.
                if ((bool)new IsDiagonalSettingEnabledConverter().Convert(values, targetType, parameter, culture))
                {
                    // If values[2] is not a bool the cast throws, and the catch makes the result
                    // false.
                    return (bool)values[2];
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("IsDiagonalSettingEnabledConverter is a OneWay converter.");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

/*
 * Maps an enum value to a bool for radio-button style bindings: true when the bound value equals
 * the converter parameter.
 */
using System;
using System.Windows.Data;


namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return value.Equals(param);
        }
        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // Checking writes the parameter to the source; unchecking returns Binding.DoNothing,
            // so the source keeps its value.
            return ((bool)value) ? param : Binding.DoNothing;
        }
    }
}

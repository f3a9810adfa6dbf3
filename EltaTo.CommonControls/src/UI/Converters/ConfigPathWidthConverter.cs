/*
 * WPF converter that subtracts the ConverterParameter from the bound value, both parsed as
 * doubles: a value of 300 with the parameter "20" gives 280.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Common.DTO;

namespace EltaTo.CommonControls.UI.Converters {
  public class ConfigPathWidthConverter : MarkupExtension, IValueConverter {
    public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
      try {
        // Parsing uses the current culture, not the culture argument.
        return Double.Parse(value.ToString()) - Double.Parse(parameter.ToString());
      } catch (Exception e) {
      }

      // Any failure, such as a null or non-numeric input, yields 0.
      return 0;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) {
      throw new NotSupportedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) {
      return this;
    }
  }
}

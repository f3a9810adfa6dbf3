using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
  /// <summary>
  /// Turns an enum value into its caption: the translation of "label" and the member's name, the
  /// name itself where no translation is found. A value of several flags gives the captions of its
  /// flags joined by commas.
  /// </summary>
  public class EnumFlagStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is Enum enumValue))
      {
        return value?.ToString() ?? "";
      }

      var names = enumValue.ToString().Split(',').Select(x => x.Trim());
      return string.Join(", ", names.Select(name => Ac.Mui.Localization.GetString("label" + name, name)));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      => throw new NotSupportedException();
  }
}

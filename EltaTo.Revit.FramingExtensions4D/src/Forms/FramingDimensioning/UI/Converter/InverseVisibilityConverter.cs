/*
 * Flips a WPF Visibility: Visible becomes Collapsed, and Hidden or Collapsed becomes Visible. Any
 * value that does not parse as a Visibility, including null, is passed back unchanged. Converting
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
  public class InverseVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is null)
      {
        return value;
      }

      // The value is parsed from its string form, so a boxed Visibility or a text such as "Hidden"
      // both match. A numeric string like "9" parses to a value outside the named members, falls
      // through the switch and is returned unchanged.
      if (Enum.TryParse(value.ToString(), out Visibility visibility))
      {
        switch (visibility)
        {
          case Visibility.Visible:
            return Visibility.Collapsed;
          case Visibility.Hidden:
          case Visibility.Collapsed:
            return Visibility.Visible;
        }
      }

      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      => throw new NotImplementedException();
  }
}

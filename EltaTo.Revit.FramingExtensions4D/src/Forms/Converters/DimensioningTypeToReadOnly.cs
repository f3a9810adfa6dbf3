/*
 * Multi-value converter that returns true when the second bound value is not a
 * FrameDimensionConfigItem, or is one whose FrameDimensioningType is Studs or AdditionalStuds, and
 * false for any other dimensioning type.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
  public class DimensioningTypeToReadOnly : MarkupExtension, IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        bool result = true;
        if (true)
        {
          // Only values[1] is read and values[0] is ignored; an array shorter than two throws, and
          // the catch falls back to true.
          if (values[1] is FrameDimensionConfigItem dci)
          {
            result = dci.FrameDimensioningType == FrameDimensionType.Studs || dci.FrameDimensioningType == FrameDimensionType.AdditionalStuds;
          }
        }
        return result;
      }
      catch { }
      return true;
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      // The converter is one-way, so the target can't write a value back to the source.
      throw new NotSupportedException("Not implemented");
    }

    /// <summary>
    /// Returning itself lets XAML use the converter inline without declaring it as a resource.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}

/*
 * Shows an element only for Studs dimension items: a FrameDimensionConfigItem of type Studs gives
 * Visible, any other type gives Hidden, and a null or non-item value gives Visible.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using System.Globalization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
  class DimensioningTypeToVisibleOrHidden : MarkupExtension, IValueConverter
    {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if (value is FrameDimensionConfigItem dci)
        {
          if (dci.FrameDimensioningType == FrameDimensionType.Studs)
          {
            return Visibility.Visible;
          }
          else
          {
            // Hidden rather than Collapsed, so the control keeps its place in the layout.
            return Visibility.Hidden;
          }
        }
      }
      catch { }
      return Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The Visibility is passed back as it is rather than mapped back to an item.
      return value;
    }
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}

/*
 * Two XAML converters that also act as markup extensions, so they can be used inline without a
 * resource entry, and both return Visible or Collapsed. One ignores its input and checks the
 * global tool type. The other shows content only for a rule that is placed on left and right sides
 * and has an L butt connection direction.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

public class VisibleIfIsMepDetails : MarkupExtension, IValueConverter
{
  public VisibleIfIsMepDetails()
  {
  }

  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    return SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() ? Visibility.Visible : Visibility.Collapsed;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
  {
    // Maps Visible back to true and any other Visibility to false; a value that is not a
    // Visibility makes the cast throw.
    if ((Visibility)value == Visibility.Visible)
    {
      return true;
    }

    return false;
  }

  public override object ProvideValue(IServiceProvider serviceProvider)
  {
    return this; //return a reference to the Converter itself
  }
}

public class VisibleIfLButtOnSideFaces : MarkupExtension, IMultiValueConverter
{
  public VisibleIfLButtOnSideFaces()
  {
  }

  public override object ProvideValue(IServiceProvider serviceProvider)
  {
    return this; //return a reference to the Converter itself
  }

  public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
  {
    try
    {
      // All three conditions must hold. A missing first value, a value of another type, or an
      // exception from the property chain gives Collapsed.
      if (values.Length >= 1 && values[0] is SDRule sdRule)
      {
        if (sdRule.XAxis.Sides.PlacementSides.Contains(Location.LeftAndRight))
        {
          if (sdRule.ConnTypeSettings.ConnectionDirections.Directions.Any(d => d.IsLButtConnection()))
          {
            return Visibility.Visible;
          }
        }
      }
    }
    catch
    {
    }

    return Visibility.Collapsed;
  }

  public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
  {
    // Only one-way bindings are supported.
    throw new NotSupportedException();
  }
}

/*
 * Narrows an enum list of dimension positions to match a dimension type. values[0] is an
 * EnumerationMember array and values[1] is a FrameDimensionType. When the array holds
 * FrameDimensionPositionType members, Horizontal, Studs and AdditionalStuds drop Left and Right,
 * Vertical drops Bottom and Top, and the remaining members are sorted by Description. Other
 * arrays, other dimension types and any exception give back the first value unchanged.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
  public class MyConverter : MarkupExtension, IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      try
      {
        EnumerationMember[] enumMembers = values[0] as EnumerationMember[];
        // Arrays of any other enum pass through unchanged; a null values[0] throws here, and the
        // catch returns it.
        if (enumMembers.Any(x => x.Value is FrameDimensionPositionType))
        {
          // values[1] has to be a boxed FrameDimensionType; any other type makes the cast throw,
          // and the catch returns the original array.
          FrameDimensionType frameDimentionType = (FrameDimensionType)values[1];
          // Filtering works on a new list built by ToList, so the bound array itself is left
          // untouched.
          List<EnumerationMember> filterMembers = enumMembers.ToList();
          switch (frameDimentionType)
          {
            case FrameDimensionType.Horizontal:
            case FrameDimensionType.Studs:
            case FrameDimensionType.AdditionalStuds:
              // For example, from Left, Right, Top and Bottom, only Top and Bottom remain.
              filterMembers.RemoveAll(x => (FrameDimensionPositionType)x.Value == FrameDimensionPositionType.Left ||
              (FrameDimensionPositionType)x.Value == FrameDimensionPositionType.Right);
              // Sorting by Description orders the items by their display text, not by enum value.
              filterMembers = filterMembers.OrderBy(x => x.Description).ToList();
              return filterMembers.ToArray();
            case FrameDimensionType.Vertical:
              filterMembers.RemoveAll(x => (FrameDimensionPositionType)x.Value == FrameDimensionPositionType.Bottom ||
              (FrameDimensionPositionType)x.Value == FrameDimensionPositionType.Top);
              filterMembers = filterMembers.OrderBy(x => x.Description).ToList();
              return filterMembers.ToArray();
            default:
              break;
          }
        }
        return enumMembers;
      }
      catch { }
      return values[0];
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}

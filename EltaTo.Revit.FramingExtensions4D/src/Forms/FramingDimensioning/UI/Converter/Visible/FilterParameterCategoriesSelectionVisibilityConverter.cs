/*
 * Shows the category-selection part of a filter-parameter editor only when the bound measure
 * rule's model reports that multi-category filters are available. It is usable inline in XAML
 * because ProvideValue returns the instance itself.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Visible
{
  public class FilterParameterCategoriesSelectionVisibilityConverter : MarkupExtension, IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null value casts to a null wrapper and yields Collapsed. A non-null value of another
      // type makes the cast throw.
      var wrapper = (MeasureRuleWrapper)value;
      if (wrapper != null && wrapper.Model.IsMultiCategoryFiltersAvailable())
      {
        return Visibility.Visible;
      }

      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      => throw new NotImplementedException();

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
  }
}

/*
 * Shows or hides a control depending on whether a measure rule's category is in a fixed set of
 * category ids. The base class holds that set and performs the check, and each subclass fills the
 * set in its constructor. The resulting bool is passed on to a BoolToVisibility converter together
 * with the original target type, parameter and culture.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Visible
{
  public class MeasurementRuleByCategoryVisibilityConeverterBase : IValueConverter
  {
    /// <summary>
    /// The base constructor never assigns this set, so each subclass must fill it in its own
    /// constructor before Convert is called. The ids are BuiltInCategory values cast to long, to
    /// match the wrapper's Category.
    /// </summary>
    protected HashSet<long> _visibleForCategories;
    protected IValueConverter _boolToVisibilityConverter;

    public MeasurementRuleByCategoryVisibilityConeverterBase()
    {
      _boolToVisibilityConverter = new BoolToVisibility();
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var wrapper = (MeasureRuleWrapper)value;
      // A null wrapper leaves this false, so the control gets the hidden result instead of a
      // category lookup.
      var visible = false;
      if (wrapper != null)
      {
        visible = _visibleForCategories.Contains(wrapper.Category);
      }

      return _boolToVisibilityConverter.Convert(visible, targetType, parameter, culture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      => throw new NotImplementedException();
  }

  /// <summary>
  /// Matches rules whose category is structural framing or structural columns.
  /// </summary>
  public class MeasurementRuleByCategoryVisibilityConeverter : MeasurementRuleByCategoryVisibilityConeverterBase
  {
    public MeasurementRuleByCategoryVisibilityConeverter() : base()
    {
      _visibleForCategories = new HashSet<long> { (long)BuiltInCategory.OST_StructuralFraming, (long)BuiltInCategory.OST_StructuralColumns };
    }
  }

  /// <summary>
  /// Matches rules whose category is levels or grids.
  /// </summary>
  public class MeasurementRuleJoinToLevelGridByCategoryVisibilityConverter : MeasurementRuleByCategoryVisibilityConeverterBase
  {
    public MeasurementRuleJoinToLevelGridByCategoryVisibilityConverter() : base()
    {
      _visibleForCategories = new HashSet<long> { (long)BuiltInCategory.OST_Levels, (long)BuiltInCategory.OST_Grids };
    }
  }
}

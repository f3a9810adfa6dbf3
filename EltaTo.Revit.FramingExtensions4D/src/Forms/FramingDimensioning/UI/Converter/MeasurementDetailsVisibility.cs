/*
 * Decides whether one measurement-details control is shown, given the element view type as the
 * bound value and a control key such as "vertical" or "length" as the converter parameter. A
 * per-view-type set of allowed keys is built once in the constructor. When the proficiency setting
 * is Beginner, Convert first narrows the keys before that set is checked, so a key must pass both
 * filters to return true.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter
{
  public class MeasurementDetailsVisibility : IValueConverter
  {
    private const string vertical = "vertical";
    private const string horizontal = "horizontal";
    private const string length = "length";
    private const string diagonalAcross = "diagonalAcross";
    private const string totalDiagonal = "totalDiagonal";
    /// <summary>
    /// Framing, Openings and NearestSpace share the common set without "length" and
    /// "diagonalAcross". NearestElements and NearestReference share the set with all five keys.
    /// </summary>
    private IDictionary<ElementViewType, HashSet<string>> _visibilityMap;

    public MeasurementDetailsVisibility()
    {
      var commonView = new HashSet<string> { vertical, horizontal, totalDiagonal };
      var nearestView = new HashSet<string> { vertical, horizontal, length, diagonalAcross, totalDiagonal };
      _visibilityMap =
        new Dictionary<ElementViewType, HashSet<string>>
        {
          {ElementViewType.Framing, commonView},
          {ElementViewType.Openings, commonView},
          {ElementViewType.NearestElements, nearestView},
          {ElementViewType.NearestReference, nearestView},
          {ElementViewType.NearestSpace, commonView},          
        };
    }
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // At Beginner level, NearestReference keeps only "length" and "diagonalAcross", and every
      // other view type keeps only "vertical" and "horizontal". For example, Framing with
      // "totalDiagonal" returns false here, although the common set contains it.
      if (GLOBAL_SETTINGS.UserProficiencySmartDimensions == CommonControls.UI.UserProficiencyLevel.Beginner)
      {
        if((ElementViewType)value == ElementViewType.NearestReference)
        {
          if(parameter.ToString() != length
            && parameter.ToString() != diagonalAcross)
          {
            return false;
          }          
        }
        else
        {
          if (parameter.ToString() != vertical
            && parameter.ToString() != horizontal)
          {
            return false;
          }
        }
      }

      // Example: Beginner with NearestReference and "length" passes the check above and is found
      // in the nearest set, giving true. Framing with "length" is found in no common set and gives
      // false at any level.
      return _visibilityMap[(ElementViewType)value].Contains(parameter.ToString());
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) 
      => throw new NotImplementedException();
  }
}

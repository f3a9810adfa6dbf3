/*
 * Decides whether a side-specific control, named by the converter parameter ("horizontal" or
 * "vertical"), is shown for a measurement row. The bound value may be either details wrapper; its
 * view type and measurement type are read, with Framing and Horizontal as defaults. A Diagonal
 * measurement is then mapped to a side depending on the view type. The resulting measurement type
 * is looked up in a fixed map of allowed keys.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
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
  public class MeasurementSideVisibility : IValueConverter
  {
    /// <summary>
    /// Horizontal and Vertical each allow only their own key. Diagonal, TotalDiagonal and
    /// DiagonalAcross map to empty sets, so any measurement type left as one of these always yields
    /// false.
    /// </summary>
    private IDictionary<MeasurementType, HashSet<string>> _measurmentMap;
    public MeasurementSideVisibility()
    {
      _measurmentMap =
        new Dictionary<MeasurementType, HashSet<string>>
        {
          {
            MeasurementType.Horizontal,
            new HashSet<string>
            {
              "horizontal"
            }
          },
          {
            MeasurementType.Vertical,
            new HashSet<string>
            {
              "vertical"
            }
          },
          {
            MeasurementType.Diagonal,
            new HashSet<string>
            {
            }
          },
          {
            MeasurementType.TotalDiagonal,
            new HashSet<string>
            {
            }
          },
          {
            MeasurementType.DiagonalAcross,
            new HashSet<string>
            {
            }
          }
        };
    }


    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var viewType = ElementViewType.Framing;
      var measurementType = MeasurementType.Horizontal;
      var measurements = value as MeasurementDetailsWrapper;
      if(measurements != null)
      {
        viewType = measurements.ViewType;
        measurementType = measurements.MeasurementType;
      }

      // The nearest-element wrapper is checked after the general one, so when it matches, its view
      // type and measurement type are the ones used. A value matching neither wrapper keeps the
      // defaults, which show only the "horizontal" control.
      var nearestMeasurements = value as NearestElementMeasurementDetailsWrapper;
      if (nearestMeasurements != null)
      {
        viewType = nearestMeasurements.ViewType;
        measurementType = nearestMeasurements.MeasurementType;
      }

      // Example: a Diagonal measurement in the Openings view becomes Vertical, so "vertical"
      // returns true. In the Framing view it becomes Horizontal instead. In any other view type it
      // stays Diagonal and hits an empty set.
      if (measurementType == MeasurementType.Diagonal)
      {
        if (viewType == ElementViewType.Openings)
        {
          measurementType = MeasurementType.Vertical;
        }
        else if (viewType == ElementViewType.Framing)
        {
          measurementType = MeasurementType.Horizontal;
        }
      }

      return _measurmentMap[measurementType].Contains(parameter.ToString());
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) 
      => throw new NotImplementedException();
  }
}

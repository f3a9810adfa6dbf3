/*
 * Converter that reports, as a bool, whether the measurement detail named in the converter
 * parameter applies to an element view side. Top, Right and Bottom allow vertical and horizontal;
 * Left also allows length. Converting back is not supported.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace EltaTo.Revit.FramingDimensioning.UI.Converter;
public class MeasurementDetailsVisibility : IValueConverter
{
    const string vertical = "vertical";
    const string horizontal = "horizontal";
    const string length = "length";

    IDictionary<ElementViewType, HashSet<string>> _visibilityMap;
    public MeasurementDetailsVisibility()
    {
        HashSet<string> verticalAndHorizontal = new() { vertical, horizontal };
        HashSet<string> allSizes = new() { vertical, horizontal, length };
        _visibilityMap = new Dictionary<ElementViewType, HashSet<string>>()
        {
            { ElementViewType.Top, verticalAndHorizontal },
            { ElementViewType.Right, verticalAndHorizontal },
            { ElementViewType.Bottom, verticalAndHorizontal },
            { ElementViewType.Left, allSizes },
        };
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A view type missing from the map throws KeyNotFoundException. The parameter is matched
        // case-sensitively, so "Length" gives false.
        return _visibilityMap[(ElementViewType)value].Contains(parameter.ToString());
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

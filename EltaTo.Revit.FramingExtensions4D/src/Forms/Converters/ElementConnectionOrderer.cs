/*
 * Filters an array of end-connection enumeration members down to those the SDRule in the second
 * binding value allows, keeping their order, as a one-way multi-value converter usable inline in
 * XAML. Each member's Value is cast to EndConnections and checked with
 * ElementConnectionEnumUtils.IsConnectionAllowed against that rule.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Enums;

public class ElementConnectionOrderer : MarkupExtension, IMultiValueConverter
{
    public ElementConnectionOrderer()
    {
    }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            // Both inputs are required. If either is null, or anything in the try throws (for
            // example, a first value that is not an EnumerationMember array), the second value is
            // returned as it is.
            if (values[0] != null && values[1]!=null)
            {
                List<EnumerationMember> elemList = (values[0] as EnumerationMember[]).ToList();
                List<EnumerationMember> EnumList = new List<EnumerationMember>();
                foreach (var item in elemList)
                {
                    if (ElementConnectionEnumUtils.IsConnectionAllowed((EndConnections)item.Value, values[1] as SDRule))
                    {
                        EnumList.Add(item);
                    }
                }

                return EnumList.ToArray();
            }
        }
        catch
        {
        }
        return values[1];
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}

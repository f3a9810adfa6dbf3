/*
 * Removes the opening header types that OpeningHeaderTypeUtils.IsConfigurationAllowed rejects for
 * GLOBAL_SETTINGS.StandartHeaderStudType, returning the remaining EnumerationMember entries in
 * their original order. Only the first binding value is read by the filter.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Wpf.Extensions.Enums;

public class MultiBindingValidOpeningHeaderType : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            List<EnumerationMember> openings = (values[0] as EnumerationMember[]).ToList();
            openings.RemoveAll(x => !OpeningHeaderTypeUtils.IsConfigurationAllowed((OpeningHeaderType)x.Value, GLOBAL_SETTINGS.StandartHeaderStudType));
            return openings.ToArray();
        }
        catch
        {
        }
        // Reached only when the cast or the check throws. Then the first value passes through, or
        // null if values itself is null.
        if (values == null)
        {
            return null;
        }
        return values.FirstOrDefault();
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

/*
 * Filters a list of sheet entries to those matching a sheet configuration name supplied as the
 * second binding value. It returns the first binding value unchanged when fewer than two values
 * arrive, the second is not a string, or anything fails.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

using Autodesk.Revit.DB;

/// <summary>
/// MultiValueConverter that filters Sheets based on Sheet-Configuration...
/// </summary>
public class MultiSheetTemplatesByConfiguration : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (values.Length > 1)
            {
                // The list is copied with ToList, so removals do not touch the bound source.
                List<ElementIdAndNameAndNumber> sheets = ((List<ElementIdAndNameAndNumber>)values[0]).ToList();
                if (values[1] is string)
                {
                    string sheetConfigName = values[1].ToString();
                    // An entry survives if it has an invalid id, no additional data, or additional
                    // data equal to the name. For example, with the name "A", entries tagged "A"
                    // or untagged stay, and an entry tagged "B" with a valid id is removed.
                    sheets.RemoveAll(x => x.ElementID != ElementId.InvalidElementId && x.AditionalData != null && x.AditionalData != sheetConfigName);
                    return sheets.ToArray();
                }
            }
        }
        catch { }
        return values?.FirstOrDefault();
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

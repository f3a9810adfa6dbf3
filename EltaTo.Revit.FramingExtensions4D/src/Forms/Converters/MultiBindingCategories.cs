/*
 * Narrows a list of elements to one Revit category when the second binding value is a
 * BuiltInCategory list with exactly one item. It acts as a one-way multi-value converter usable
 * inline in XAML. In every other case, including any exception, the first binding value passes
 * through unchanged, or null if there are no values.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.Extensions;

using Autodesk.Revit.DB;

public class MultiBindingCategories : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (values.Length > 1)
            {
                // ToList creates a new list, so the RemoveAll below edits that copy and leaves the
                // bound source list as it was.
                List<ElementAndIdAndName> elemList = ((List<ElementAndIdAndName>)values[0]).ToList();
                if (values[1] is List<BuiltInCategory>)
                {
                    List<BuiltInCategory> catList = values[1] as List<BuiltInCategory>;
                    if (catList.Count == 1)
                    {
                        BuiltInCategory cat = catList.FirstOrDefault();
                        // Entries with no element are kept. An element's category id is compared
                        // as a number with the enum value, so an element whose category id equals
                        // the number of cat stays and any other is dropped.
                        elemList.RemoveAll(x => x.Elem != null && (x.Elem.Category.Id.IntOrLong() != (long)cat));
                        return elemList.ToArray();
                    }
                    else
                    {
                        if (values != null)
                        {
                            // With zero or several categories no filter is applied, and the
                            // unfiltered first value is returned.
                            return values.FirstOrDefault();
                        }
                    }
                }



            }
        }
        catch { }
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

/*
 * Narrows a list of tag types to those whose category is the tag category paired with an element
 * category id passed as the second binding value. CatIdToTagId maps three fixed category ids to
 * tag category ids; any other id yields InvalidElementId, so only entries without an element, or
 * whose category id is itself invalid, remain. An invalid or non-ElementId second value, or any
 * failure, passes the first value through, or null if values is null.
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

public class TagSymbolByCategory : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            if (values.Length > 1)
            {
                List<ElementAndIdAndName> tagList = ((List<ElementAndIdAndName>)values[0]).ToList();
                if (values[1] is ElementId)
                {
                    // An invalid category id leaves the list unfiltered: control falls through to
                    // the pass-through return.
                    ElementId catId = (ElementId)values[1]; if (catId != ElementId.InvalidElementId)
                    {
                        ElementId tagCatId = CatIdToTagId(catId);
                        // Entries without an element are kept; every other tag must sit in exactly
                        // the mapped tag category.
                        tagList.RemoveAll(x => x.Elem != null && (x.Elem.Category.Id != tagCatId));
                        return tagList.ToArray();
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

    /// <summary>
    /// Compares the id numerically through IntOrLong and builds the result with
    /// ElementIdWrapper.Create. For example, an input of -2009030 returns an id of -2009040.
    /// Unmatched ids, or a failure in the conversion, return InvalidElementId.
    /// </summary>
    public ElementId CatIdToTagId(ElementId catId)
    {
        try
        {
            if (catId.IntOrLong() == -2001320)
            {
                return ElementIdWrapper.Create(-2005015L);
            }
            if (catId.IntOrLong() == -2009030)
            {
                return ElementIdWrapper.Create(-2009040L);
            }
            if (catId.IntOrLong() == -2009000)
            {
                return ElementIdWrapper.Create(-2009020L);
            }
        }
        catch { }
        return ElementId.InvalidElementId;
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

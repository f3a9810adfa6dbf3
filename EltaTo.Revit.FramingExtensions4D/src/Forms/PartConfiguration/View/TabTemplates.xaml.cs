/*
 * Code-behind for a resource dictionary of tab templates, with a nested multi-value converter that
 * narrows an element list to one category. Convert reads values[0] as a List<ElementAndIdAndName>
 * and takes a category ElementId from values[1], or from values[2] when values[1] is not one. With
 * a valid id it returns an array of the entries whose element is in that category, plus the
 * entries that have no element. An invalid id, no id, or any exception returns values[0]
 * unchanged. ProvideValue returns the instance so XAML can use it directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

public class TabTemplates : ResourceDictionary
{
    public TabTemplates()
    {
    }
    public class MultiBindingCategories2 : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // With exactly two values and a non-id values[1], reading values[2] throws, and
                // the catch returns values[0].
                if (values.Length > 1)
                {
                    // The list is copied so that RemoveAll never alters the bound source list.
                    var source = ((List<ElementAndIdAndName>)values[0]).ToList();

                    if (values[1] is ElementId)
                    {
                        var wrapper = ElementIdWrapper.Create(eItem: -2009030);
                        var CatId = (ElementId)values[1];
                        if (CatId != ElementId.InvalidElementId)
                        {
                            // An element whose Category is null throws here, which discards the
                            // whole filter and returns the unfiltered values[0].
                            source.RemoveAll(x => x.Elem != null && x.Elem.Category.Id != CatId);
                            return source.ToArray();
                        }
                        else
                            return values[0];
                    }
                    else if (values[2] is ElementId)
                    {
                        var wrapper = ElementIdWrapper.Create(eItem: -2009030);
                        var CatId = (ElementId)values[2];
                        if (CatId != ElementId.InvalidElementId)
                        {
                            source.RemoveAll(x => x.Elem != null && x.Elem.Category.Id != CatId);
                            return source.ToArray();
                        }
                        else
                            return values[0];
                    }
                }
            }
            catch { }
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

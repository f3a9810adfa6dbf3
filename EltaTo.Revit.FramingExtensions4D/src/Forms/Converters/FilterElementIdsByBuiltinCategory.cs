/*
 * Filters a list of ElementAndIdAndName items down to those whose element in the given Revit
 * Document belongs to one built-in category. The three bound values are the item list, the
 * Document and the category. Items whose id is InvalidElementId are kept. On a missing list or
 * document, or on any exception, the unfiltered first value is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Globalization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
  public class FilterElementIdsByBuiltinCategory : MarkupExtension, IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      try
      {
        List<ElementAndIdAndName> itemsSource = values[0] as List<ElementAndIdAndName>;
        Document doc = values[1] as Document;
        // values[2] goes through ToString and Enum.Parse, so either a BuiltInCategory value or its
        // name such as OST_Walls works; an unknown name throws, and the catch returns the input
        // list.
        BuiltInCategory builtInCategory = (BuiltInCategory)
          System.Enum.Parse(typeof(BuiltInCategory), values[2].ToString());
        if (itemsSource != null && doc != null)
        {
          List<ElementAndIdAndName> result = new List<ElementAndIdAndName>();
          foreach (ElementAndIdAndName item in itemsSource)
          {
            Element element = doc.GetElement(item.ElementID);
            if (element != null)
            {
              if (element.Category != null)
              {
                // A built-in category's id value equals its BuiltInCategory enum value, so the
                // category matches when the two numbers are equal.
                if (element.Category.Id.IntOrLong() == (int)builtInCategory)
                {
                  result.Add(item);
                }
              }
            }
            else
            {
              // Ids that resolve to no element are dropped, except InvalidElementId, which is
              // kept.
              if (item.ElementID == ElementId.InvalidElementId)
              {
                result.Add(item);
              }
            }
          }
          // The filtered result is an array, while the fallback returns the original List object.
          return result.ToArray();
        }
      }
      catch { }
      return values[0];
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}

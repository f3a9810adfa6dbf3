/*
 * Builds its nested filter from two predicates, wrapped in a PredicatesSelectionFilter. One tests
 * through LocationUtils that the element's location is line based, and the other tests for the
 * structural framing category.
 */
using System;
using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    /// <summary>
    /// allows only line based elements of the structural framing category
    /// </summary>
    public class LineBasedStrFramingFilter : NestedSelectionFilter
    {
        public LineBasedStrFramingFilter()
        {
            var predicates = new List<Predicate<Element>>
            {
                 LocationUtils.IsElementLineBased,
                 e => e.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming)
            };

            Filter = new PredicatesSelectionFilter(predicates);
        }
    }
}

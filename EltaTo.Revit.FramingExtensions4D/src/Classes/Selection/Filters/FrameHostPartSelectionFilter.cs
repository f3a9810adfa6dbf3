/*
 * Builds a nested selection filter that accepts Revit parts whose host element satisfies the
 * global valid-frame-host predicate, combining both tests in a PredicatesSelectionFilter.
 */
using System;
using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.ElementUtils.SelectionFilter;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class FrameHostPartSelectionFilter : NestedSelectionFilter
    {
        public FrameHostPartSelectionFilter()
        {
            var predicates = new List<Predicate<Autodesk.Revit.DB.Element>>
            {
                e => e.IsElementOfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Parts),
                e => GLOBAL_STATE.IsValidFrameHostPredicate()((e as Autodesk.Revit.DB.Part).GetPartsHost())
            };

            Filter = new PredicatesSelectionFilter(predicates);
        }
    }
}

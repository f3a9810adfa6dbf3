/*
 * Revit selection filter built from three predicates: the element must be in the Assemblies
 * category, and it is tested against the framing-assembly filter and the smart-assembly filter.
 * The predicates go to a PredicatesSelectionFilter stored in the inherited Filter. Both inner
 * filters are created once per instance and reused on every check.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter
{
    /// <summary>
    /// selection filter for assemblies that are neither framing nor smart assemblies
    /// </summary>
    public class NotZaltezaAssemblySelectionFilter : NestedSelectionFilter
    {
        private readonly Autodesk.Revit.UI.Selection.ISelectionFilter _frameAssemblySelectionFilter =
            new FramingAssemblySelectionFilter(false);

        private readonly Autodesk.Revit.UI.Selection.ISelectionFilter _smartAssembliesSelectionFilter =
            new SmartAssemblySelectionFilter(false);

        public NotZaltezaAssemblySelectionFilter()
        {
            // The two negated predicates turn the framing and smart assembly filters into
            // exclusions, so an element accepted by either inner filter fails its predicate here.
            var list = new List<Predicate<Element>>()
            {
                e => CategoryUtils.IsElementOfCategory(
                    e,
                    BuiltInCategory.OST_Assemblies),

                e => !this._frameAssemblySelectionFilter.AllowElement(e),
                e => !this._smartAssembliesSelectionFilter.AllowElement(e)
            };
            Filter = new PredicatesSelectionFilter(list);
        }
    }
}

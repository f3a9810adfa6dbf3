/*
 * Collects the non-type elements of a Revit document that are curve-driven, optionally limited to
 * a set of categories. The filter is built once in the constructor and reused on every Provide
 * call.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.SplitExtentions.Providers
{
    public class CurveDrivenElementsProvider : IValueProvider<Document, List<Element>>
    {
        private LogicalAndFilter _filter;

        public CurveDrivenElementsProvider(List<long> categories)
        {
            var filters = new List<ElementFilter>();
            filters.Add(new ElementIsCurveDrivenFilter());

            // With no categories given, only the curve-driven condition applies and every category
            // passes.
            if (!categories.IsNullOrEmptyIList())
            {
                var categoryIds = new List<ElementId>();
                categories.ForEach(c =>
                {
                    // Each long id is turned back into an ElementId for the multicategory filter.
                    categoryIds.Add(ElementIdWrapper.Create(c));
                });
                filters.Add(new ElementMulticategoryFilter(categoryIds));
            }
            // An element must pass every filter in the list: curve-driven and, when categories are
            // given, in one of them.
            _filter = new LogicalAndFilter(filters);
        }

        public List<Element> Provide(Document doc)
        {
            // WhereElementIsNotElementType drops type elements, so only placed instances come
            // back.
            var collector = (new FilteredElementCollector(doc)
                             .WherePasses(_filter)
                             .WhereElementIsNotElementType()
                            );

            return collector?.ToList();
        }
    }
}

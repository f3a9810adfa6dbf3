// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FilteredElementCollector, finds elements of a document by
// class, category, ids, view and filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : APIObject, IEnumerable<Element>
    {
        private readonly Document _document;
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document doc)
        {
            _document = doc;
            _elements = doc.AllElements;
        }

        public FilteredElementCollector(Document doc, ElementId ownerViewId)
        {
            _document = doc;
            // Elements seen in a view: model elements and the view's own annotation, not types nor other views' elements.
            _elements = doc.AllElements.Where(e => !(e is ElementType) && (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == ownerViewId) && !e.HiddenInViews.Contains(ownerViewId));
        }

        public FilteredElementCollector(Document doc, ICollection<ElementId> elementIds)
        {
            _document = doc;
            var ids = new HashSet<ElementId>(elementIds);
            _elements = doc.AllElements.Where(e => ids.Contains(e.Id));
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => WherePasses(new ElementCategoryFilter(categoryId));

        public FilteredElementCollector WhereElementIsElementType() => WherePasses(new ElementIsElementTypeFilter());

        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementIsElementTypeFilter(true));

        public FilteredElementCollector WhereElementIsCurveDriven() => WherePasses(new ElementIsCurveDrivenFilter());

        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude) => WherePasses(new ExclusionFilter(idsToExclude));

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            IEnumerable<Element> previous = _elements;
            _elements = previous.Where(filter.PassesFilter);
            return this;
        }

        public FilteredElementCollector IntersectWith(FilteredElementCollector other)
        {
            IEnumerable<Element> previous = _elements;
            _elements = previous.Where(e => other.Contains(e)).ToList();
            return this;
        }

        /// <summary>
        /// This stub returns every matching element even when no filter was applied, unlike Revit,
        /// which throws in that case.
        /// </summary>
        public IList<Element> ToElements() => _elements.ToList();

        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();

        public Element FirstElement() => _elements.FirstOrDefault();

        public int GetElementCount() => _elements.Count();

        public IEnumerator<Element> GetEnumerator() => _elements.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

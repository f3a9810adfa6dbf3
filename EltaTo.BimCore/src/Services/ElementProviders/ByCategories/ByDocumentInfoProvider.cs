/*
 * Collects the non-type elements of chosen categories across several documents and wraps each with
 * the DocumentInfo it came from. Callers build it fluently: Create with the documents, AddCategory
 * once per category, optionally WithAdditionalElementFilter, then Provide. The builder state is
 * read at each Provide call, so categories or a filter added later affect later calls.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.ElementExtentions;

namespace EltaTo.BimCore.Services.ElementProviders.ByCategories
{
    /// <summary>
    /// The elements of the given documents (the project and linked models) in the categories
    /// added, that the additional filter, if any, takes; element types are left out.
    /// </summary>
    public class ByDocumentInfoProvider : IIBimElementsProvider
    {
        private readonly List<DocumentInfo> _documents;
        private readonly List<BuiltInCategory> _categories = new List<BuiltInCategory>();
        private IFilter<Element> _filter;

        private ByDocumentInfoProvider(IEnumerable<DocumentInfo> documents)
        {
            // A null array and null entries are dropped here. A DocumentInfo whose Doc is null is
            // still kept, and Provide skips it.
            _documents = documents?.Where(x => x != null).ToList() ?? new List<DocumentInfo>();
        }

        public static ByDocumentInfoProvider Create(params DocumentInfo[] documents)
        {
            return new ByDocumentInfoProvider(documents);
        }

        public ByDocumentInfoProvider AddCategory(BuiltInCategory category)
        {
            // Duplicates are ignored, so adding the same category twice gives one entry in the
            // multicategory filter.
            if (!_categories.Contains(category))
            {
                _categories.Add(category);
            }

            return this;
        }

        public ByDocumentInfoProvider WithAdditionalElementFilter(IFilter<Element> filter)
        {
            // Replaces any earlier filter; passing null removes the extra filtering.
            _filter = filter;
            return this;
        }

        /// <summary>
        /// Nothing without a category.
        /// </summary>
        public IEnumerable<IBimElement> Provide()
        {
            var result = new List<IBimElement>();
            // With no categories the empty list is returned at once, and no collector is built for
            // any document.
            if (_categories.Count == 0)
            {
                return result;
            }

            foreach (var document in _documents)
            {
                var doc = document.Doc;
                if (doc == null)
                {
                    continue;
                }

                var elements = new FilteredElementCollector(doc)
                    .WherePasses(new ElementMulticategoryFilter(_categories))
                    .WhereElementIsNotElementType()
                    .ToElements()
                    .Where(x => _filter == null || _filter.Belongs(x));
                // Each element keeps the DocumentInfo it was read from, so callers can tell which
                // of the documents it belongs to.
                result.AddRange(elements.Select(x => new BimElement(x, document)));
            }

            return result;
        }
    }
}

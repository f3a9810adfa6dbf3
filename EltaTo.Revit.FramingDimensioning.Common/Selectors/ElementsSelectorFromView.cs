using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingDimensioning.Common.Selectors
{
    /// <summary>
    /// The model elements visible in the provided view, and on request those of the linked models
    /// placed in its document.
    /// </summary>
    public class ElementsSelectorFromView : IValueProvider<bool, IEnumerable<ElementOrLinkedElement>>
    {
        private readonly IProvider<View> _viewProvider;
        private bool _includeViewDocument = true;
        private List<string> _linkedDocumentPaths;
        private List<BuiltInCategory> _categories;

        public ElementsSelectorFromView(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        /// <summary>
        /// Whether the elements of the view's own document are given, and the paths of the linked
        /// documents whose elements are given (all of them when null).
        /// </summary>
        public ElementsSelectorFromView SetDocumentsToFilter(bool includeViewDocument, List<string> linkedDocumentPaths)
        {
            _includeViewDocument = includeViewDocument;
            _linkedDocumentPaths = linkedDocumentPaths;
            return this;
        }

        /// <summary>
        /// Only elements of these categories are given (of every category when null).
        /// </summary>
        public ElementsSelectorFromView SetFilterCategories(List<BuiltInCategory> categories)
        {
            _categories = categories;
            return this;
        }

        public IEnumerable<ElementOrLinkedElement> Provide(bool includeFromLinked)
        {
            var view = _viewProvider.Provide();
            var document = view.Document;
            var result = new List<ElementOrLinkedElement>();
            if (_includeViewDocument)
            {
                result.AddRange(new FilteredElementCollector(document, view.Id)
                    .WhereElementIsNotElementType()
                    .Where(Selected)
                    .Select(e => new ElementOrLinkedElement(e, document)));
            }

            if (includeFromLinked)
            {
                foreach (var linked in document.GetLinkedDocuments().Where(d => _linkedDocumentPaths == null || _linkedDocumentPaths.Contains(d.PathName)))
                {
                    result.AddRange(new FilteredElementCollector(linked)
                        .WhereElementIsNotElementType()
                        .Where(Selected)
                        .Select(e => new ElementOrLinkedElement(e, document)));
                }
            }

            return result;
        }

        private bool Selected(Element element)
        {
            return element.Category != null && (_categories == null || _categories.Any(c => element.Category.Id.Value == (long)c));
        }
    }
}

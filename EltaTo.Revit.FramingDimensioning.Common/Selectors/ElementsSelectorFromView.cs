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

        public ElementsSelectorFromView(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public IEnumerable<ElementOrLinkedElement> Provide(bool includeFromLinked)
        {
            var view = _viewProvider.Provide();
            var document = view.Document;
            var result = new FilteredElementCollector(document, view.Id)
                .WhereElementIsNotElementType()
                .Where(e => e.Category != null)
                .Select(e => new ElementOrLinkedElement(e, document))
                .ToList();

            if (includeFromLinked)
            {
                foreach (var linked in document.GetLinkedDocuments())
                {
                    result.AddRange(new FilteredElementCollector(linked)
                        .WhereElementIsNotElementType()
                        .Where(e => e.Category != null)
                        .Select(e => new ElementOrLinkedElement(e, document)));
                }
            }

            return result;
        }
    }
}

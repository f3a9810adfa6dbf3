using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// The elements of the inner provider that belong to the filter, in the provider's order. No
    /// elements from the provider give an empty list.
    /// </summary>
    public class ElementsProviderWithFiler : IValueProvider<Document, List<Element>>
    {
        private readonly IValueProvider<Document, List<Element>> _elementsProvider;

        private readonly IFilter<Element> _filter;

        public ElementsProviderWithFiler(IValueProvider<Document, List<Element>> elementsProvider, IFilter<Element> filter)
        {
            _elementsProvider = elementsProvider;
            _filter = filter;
        }

        public List<Element> Provide(Document doc)
        {
            var elements = _elementsProvider.Provide(doc) ?? new List<Element>();
            return _filter == null ? elements : elements.Where(_filter.Belongs).ToList();
        }
    }
}

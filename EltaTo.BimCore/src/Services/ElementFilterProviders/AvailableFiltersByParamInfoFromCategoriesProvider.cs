/*
 * Builds the list of filter-bys a user can choose from for a set of categories. The collector
 * scans _docH.Doc with the Revit-side filter made from the categories, then _elementFilter runs in
 * memory on what passes. ParamInfosByElementsProvider turns those elements and their types into
 * distinct parameter infos, and each info is wrapped in a ParamInfoFilterBy. Nothing is cached, so
 * every call scans the document again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;

namespace EltaTo.BimCore.Services.ElementFilterProviders
{
    /// <summary>
    /// What elements of the categories may be filtered by: the parameters of the document's
    /// elements that the host filter and the element filter pass, and of their types, each once.
    /// </summary>
    public class AvailableFiltersByParamInfoFromCategoriesProvider : IValueProvider<List<BuiltInCategory>, List<IFilterBy<Element, Parameter, object>>>
    {
        private readonly DocumentContainer _docH;
        /// <summary>
        /// Turns the category list into the ElementFilter applied inside the collector, before any
        /// element is loaded into memory.
        /// </summary>
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _elementsFilterProvider;
        private readonly IFilter<Element> _elementFilter;

        public AvailableFiltersByParamInfoFromCategoriesProvider(DocumentContainer docH, IValueProvider<List<BuiltInCategory>, ElementFilter> elementsFilterProvider, IFilter<Element> elementFilter)
        {
            _docH = docH;
            _elementsFilterProvider = elementsFilterProvider;
            _elementFilter = elementFilter;
        }

        public List<IFilterBy<Element, Parameter, object>> Provide(List<BuiltInCategory> categories)
        {
            // The query is lazy, and elements are wrapped with a null document info. The parameter
            // provider reads only E and resolves each type through the element's own Document,
            // falling back to _docH.Doc.
            var elements = new FilteredElementCollector(_docH.Doc)
                .WherePasses(_elementsFilterProvider.Provide(categories))
                .Where(_elementFilter.Belongs)
                .Select(e => (IBimElement)new BimElement(e, null));
            // The order follows the collector and each element's ordered parameters. A parameter
            // found on many elements is offered once, because ParamInfosByElementsProvider skips a
            // repeated Uid.
            return new ParamInfosByElementsProvider(_docH).Provide(elements)
                .Select(p => (IFilterBy<Element, Parameter, object>)new ParamInfoFilterBy(p))
                .ToList();
        }
    }
}

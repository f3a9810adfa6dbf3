/*
 * Builds the element provider that feeds LayoutCurvesProvider for one host. Elements come from
 * CurveDrivenElementsProvider limited to model lines and generic models, and are then passed
 * through a composite of the two layout curve filters.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Filtering;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using System.Collections.Generic;

namespace EltaTo.SplitExtentions.Providers
{
    public class LayoutCurvesProviderFactory : IFactory<IValueProvider<Document, List<Element>>, LayoutCurvePersistanceSchema>
    {
        private string _hostGuid;

        public LayoutCurvesProviderFactory(string hostGuid)
        {
            _hostGuid = hostGuid;
        }

        /// <summary>
        /// The host filter and the UID-not-equal filter are placed in one composite, which is
        /// wrapped in a multi-composite filter. That wrapper is paired with the category-limited
        /// collector by ElementsProviderWithFiler.
        /// </summary>
        public IValueProvider<Document, List<Element>> Construct(LayoutCurvePersistanceSchema layoutCurveSchema)
        {
            IFilter<Element> filter = new LayotCurveInfoFilter(layoutCurveSchema, _hostGuid);
            IFilter<Element> notEqual = new LayotCurveInfoFilterUidNotEqual(layoutCurveSchema);

            ICompositionFilter<Element> compositeFilter = new CompositeElementAndFilter<Element>();
            compositeFilter.Filters.Add(filter);
            compositeFilter.Filters.Add(notEqual);

            IMultiCompositionFilter<Element> myCompositeFilter = new MultiCompositeElementFilter();
            myCompositeFilter.Filters.Add(compositeFilter);

            // The categories are passed as longs and turned back into ElementIds inside
            // CurveDrivenElementsProvider.
            return new ElementsProviderWithFiler(new CurveDrivenElementsProvider(
                new List<long> { (long)BuiltInCategory.OST_Lines, (long)BuiltInCategory.OST_GenericModel }
                ), myCompositeFilter);
        }
    }
}

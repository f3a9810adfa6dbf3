using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    /// <summary>
    /// The measurer for one element by its built-in category and the element rule. Every
    /// category is measured by the generic single-element measurer, in the active view, with the
    /// rule's dimension type.
    /// </summary>
    public class ElementMeasurerProviderByBuiltInCategoryAndRules : IValueProvider<Element, IElementMeasurer<Element>>
    {
        private readonly DocumentContainer _documentContainer;
        private readonly ElementMeasureRule _rule;

        public ElementMeasurerProviderByBuiltInCategoryAndRules(DocumentContainer documentContainer, ElementMeasureRule rule)
        {
            _documentContainer = documentContainer;
            _rule = rule;
        }

        public IElementMeasurer<Element> Provide(Element element)
        {
            return new SingleElementMeasurerGeneric(_documentContainer, _rule,
                new DimensionTypesRepository(new QuickProvider<Document>(_documentContainer.Doc)), null);
        }
    }
}

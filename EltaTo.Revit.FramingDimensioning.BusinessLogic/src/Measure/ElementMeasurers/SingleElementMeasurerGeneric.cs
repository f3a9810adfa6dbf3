/*
 * Measures a single Revit element according to one measurement rule by handing it to a freshly
 * built ElementMeasurerGeneric on each Measure call. The constructor only stores the document
 * container, rule, dimension-type repository and an optional view. Measure picks the measurer
 * setup from whether a view was given, applies the rule's dimension type, then delegates the
 * measuring.
 */
using System.Collections.Generic;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        // fields
        private DocumentContainer _docH;
        private ElementMeasureRule _measurementRule;
        private DimensionTypesRepository _dimensionTypeProvider;
        private Autodesk.Revit.DB.View _view;
        public SingleElementMeasurerGeneric(DocumentContainer docH, ElementMeasureRule rule, DimensionTypesRepository dimensionTypeProvider, Autodesk.Revit.DB.View view)
        {

            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
            _view = view;

        }
        public IEnumerable<Dimension> Measure(Element item)
        {
            // Stays null when item is null, so callers get null rather than an empty sequence.
            IList<Dimension> measurement = null;
            if (item != null)
            {
                ElementMeasurerGeneric elementMeasurerGeneric = null;
                // With a view, the measurer receives it through a provider; without one, only the
                // UI document is passed.
                if (_view != null)
                {
                    elementMeasurerGeneric = new ElementMeasurerGeneric(_docH.UiDoc, new QuickProvider<Autodesk.Revit.DB.View>(_view));
                }
                else
                {
                    elementMeasurerGeneric = new ElementMeasurerGeneric(_docH.UiDoc);
                }
                // The dimension type is looked up by the rule's type Id on every call and set on
                // the Dimensioner before MeasureElement runs.
                elementMeasurerGeneric.Dimensioner.DimensionType = _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id);
                measurement = elementMeasurerGeneric.MeasureElement(item, _measurementRule, _view);
             

            }
            return measurement;
        }
    }
}

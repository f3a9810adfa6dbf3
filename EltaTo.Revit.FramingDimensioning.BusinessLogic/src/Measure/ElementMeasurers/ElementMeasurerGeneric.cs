using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Geometry.Extensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// Measures elements in a view and creates their dimensions. The view is taken from the view
    /// provider on each call; by default that is the active view.
    /// </summary>
    public class ElementMeasurerGeneric
    {
        public ElementMeasurerGeneric(IMeasurer measurer, IDimensioner dimensioner, IProvider<View> viewProvider, IProvider<Document> documentProvider)
        {
            Measurer = measurer;
            Dimensioner = dimensioner;
            ViewProvider = viewProvider;
            DocumentProvider = documentProvider;
        }

        public ElementMeasurerGeneric(UIDocument uiDocument)
            : this(uiDocument, new QuickProvider<View>(uiDocument.ActiveView))
        {
        }

        public ElementMeasurerGeneric(UIDocument uiDocument, IProvider<View> viewProvider)
            : this(new Measurer(viewProvider.Provide()), new Dimensioner(), viewProvider, new QuickProvider<Document>(uiDocument.Document))
        {
        }

        public IMeasurer Measurer { get; }

        public IDimensioner Dimensioner { get; }

        public IProvider<View> ViewProvider { get; }

        public IProvider<Document> DocumentProvider { get; }

        /// <summary>
        /// Runs along the view's up direction (either way).
        /// </summary>
        public bool IsVertical(XYZ direction)
        {
            return direction.IsParallel(ViewProvider.Provide().UpDirection);
        }

        /// <summary>
        /// Runs along the view's right direction (either way).
        /// </summary>
        public bool IsHorizontal(XYZ direction)
        {
            return direction.IsParallel(ViewProvider.Provide().RightDirection);
        }

        /// <summary>
        /// How an element lies in the view: a point based element as seen in section; a curve
        /// driven one by the direction of its location curve.
        /// </summary>
        public ElementViewType GetElementViewType(Element element)
        {
            if (!(element.Location is LocationCurve locationCurve))
                return ElementViewType.Section;

            var view = ViewProvider.Provide();
            var curve = locationCurve.Curve;
            var direction = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            if (direction.IsParallel(view.RightDirection))
                return ElementViewType.Horizontal;
            if (direction.IsParallel(view.UpDirection))
                return ElementViewType.Vertical;
            if (direction.IsParallel(view.ViewDirection))
                return ElementViewType.Section;
            return ElementViewType.Diagonal;
        }

        /// <summary>
        /// Dimensions one element along the view's right and up directions with the dimension
        /// type of the Dimensioner. A null view means the provided view.
        /// </summary>
        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule, View view)
        {
            view = view ?? ViewProvider.Provide();
            var measurer = view == ViewProvider.Provide() ? Measurer : new Measurer(view);
            var dimensions = new List<Dimension>();

            foreach (var orderDirection in new[] { view.RightDirection, view.UpDirection })
            {
                var dimension = Dimensioner.Create(view, measurer.Measure(element, orderDirection));
                if (dimension != null)
                    dimensions.Add(dimension);
            }

            return dimensions;
        }

        /// <summary>
        /// Measures the elements as the builder says, joins the lines of a rule between its tabs,
        /// places the lines and creates their dimensions. Text notes and tags created on the way
        /// come back through the out lists.
        /// </summary>
        public IList<Dimension> MeasureElements(IEnumerable<ElementOrLinkedElement> elements,
            IElementMeasureBuilder elementMeasure,
            MeasurementManager measurementManager,
            ISmartDimensionsAvailableParameterFilters parametersProvider,
            out IList<TextNote> textNotes,
            out IList<DimensionAndTag> tags,
            bool joinBetweenTabs,
            bool placeDimensions,
            bool createDimensions,
            View view,
            bool moveOutIntersectedDimensionText)
        {
            textNotes = new List<TextNote>();
            tags = new List<DimensionAndTag>();
            view = view ?? ViewProvider.Provide();

            var systemMeasure = elementMeasure.Build(elements, this);
            if (joinBetweenTabs)
                new JoinSameRuleDifferentTabs(this, measurementManager).Join(systemMeasure);

            var dimensions = new List<Dimension>();
            foreach (var measurement in systemMeasure.MeasureInfos.SelectMany(info => info.Measurements))
            {
                if (placeDimensions)
                    measurementManager.Place(measurement, IsVertical(measurement.OrderDirection));

                if (!createDimensions)
                    continue;

                var dimension = Dimensioner.Create(view, measurement);
                if (dimension != null)
                    dimensions.Add(dimension);
            }

            return dimensions;
        }
    }
}

using Ac.Mui;
using EltaTo.BimCore.Filtering.ElementFilters;
using EltaTo.BimCore.Filtering.SelectionFilters;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.ReferenceElement
{
    /// <summary>
    /// Provides wall or beam, the horizontal distance value is going to be holded from. 
    /// </summary>
    public class WallOrBeamForHorizontalDistanceProvider : IProvider<Element>
    {
        /// <summary>
        /// The document h
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// The frame vector
        /// </summary>
        private FrameVectorBase _fv;

        /// <summary>
        /// The selection filter
        /// </summary>
        private SelectionFilterWithIFilter _selectionFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="WallOrBeamForHorizontalDistanceProvider"/> class.
        /// </summary>
        /// <param name="docH">The document h.</param>
        /// <param name="fv">The frame vector.</param>
        public WallOrBeamForHorizontalDistanceProvider(DocumentContainer docH, FrameVectorBase fv)
        {
            _docH = docH;
            _fv = fv;

            InitSelectionFilter();
        }

        /// <summary>
        /// Initializes the selection filter.
        /// </summary>
        private void InitSelectionFilter()
        {
            _selectionFilter = new SelectionFilterWithIFilter(this.ConstructSelectionFilter());
        }

        /// <summary>
        /// Constructs the selection filter.
        /// </summary>
        /// <returns><see cref="IFilter{Element}" /></returns>
        private IFilter<Element> ConstructSelectionFilter()
        {
            CompositeElementAndFilter<Element> compositeElementAndFilter = new CompositeElementAndFilter<Element>();
            // Walls and structural framing are both allowed, and the element must also run
            // parallel to the frame.
            compositeElementAndFilter.Filters.Add(new ElementsCategoryFilter(new List<long>() { (long)BuiltInCategory.OST_Walls, (long)CommonBuiltInCategories.STRUCTURAL_FRAMING }));
            compositeElementAndFilter.Filters.Add(new ElementPredicateFilter(CheckIfElementLocationGoesIsSameAsFrameVectorsRightDir));
            return compositeElementAndFilter;
        }

        /// <summary>
        /// Checks if element location goes is same as frame vectors right dir.
        /// </summary>
        /// <param name="elem">The elem.</param>
        /// <returns><see langword="true"/> if vectors are equal any side else <see langword="false"/></returns>
        private bool CheckIfElementLocationGoesIsSameAsFrameVectorsRightDir(Element elem)
        {
            // "Any side" means a curve pointing opposite to LeftToRight also passes. Elements
            // without a location curve will throw here.
            return (LocationUtils.GetLocationCurveCurve(elem).GetVectorOfCurve()
                 ).IsVectorsEqualAnySideByPointCompare(_fv.LeftToRight, 0.0001);
        }

        /// <summary>
        /// Provide selected wall or beam. <see cref="IProvider{T}.Provide" />
        /// </summary>
        /// <returns><see cref="IProvider{T}.Provide" /></returns>
        public Element Provide()
        {
            // Returns null when the user cancels, and the selection is not changed in that case.
            Element selected = SelectionUtils.PromptUserToSelectInModel(_docH.UiApp, ObjectType.Element, _selectionFilter,
                Localization.GetString("messageSelectWallorBeamForHorizontalDistance"), true);

            if (selected != null)
            {
                try
                {
                    // The chosen element is highlighted as feedback. Any failure while selecting
                    // or refreshing is ignored, and the element is still returned.
                    _docH.UiDoc.Selection.SetElementIds(new List<ElementId>() { selected.Id });
                    _docH.RefreshActiveView();
                }
                catch
                {

                }
            }
            return selected;
        }
    }
}

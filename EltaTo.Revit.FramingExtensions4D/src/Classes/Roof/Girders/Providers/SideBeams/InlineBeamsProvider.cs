using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    /// <summary>
    /// Provides inline beams of the selected side beam.
    /// </summary>
    public class InlineBeamsProvider : IValueProvider<Element, List<Element>>
    {
        /// <summary>
        /// The document h
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// The search boundigb box outline provider
        /// </summary>
        private IValueProvider<Element, Autodesk.Revit.DB.Outline> _searchBoundigBoxOutlineProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineBeamsProvider"/> class.
        /// </summary>
        /// <param name="docH">The document h.</param>
        public InlineBeamsProvider(DocumentContainer docH)
        {
            _docH = docH;
            _searchBoundigBoxOutlineProvider = new InlineSearchBoundigBoxOutlineProvider(docH);
        }

        /// <summary>
        /// Provides inline beams of the selected side beam.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <see cref="IValueProvider{T, TV}.Provide(T)" />
        /// </returns>
        public List<Element> Provide(Element item)
        {
            try
            {
                // The outline comes from a provider specific to inline searching. The search
                // includes the item itself, so the item normally stays in the result.
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(_searchBoundigBoxOutlineProvider.Provide(item));

                List<Element> inlineBeams = new FilteredElementCollector(this._docH.Doc)
                    .OfCategory(BuiltInCategoryUtils.FromK(CommonBuiltInCategories.STRUCTURAL_FRAMING))
                    .WhereElementIsNotElementType()
                    .WherePasses(filter)
                    .ToList();


                if (inlineBeams.Count > 1)
                {
                    IFilter<Element> allowedBeamsFilter = GirderSideBeamsProvider.ConstructSelectionFilter(_docH);
                    inlineBeams.RemoveAll((Element x) => !allowedBeamsFilter.Belongs(x));

                    if (inlineBeams.Count > 1)
                    {
                        // Choose only lines which lines are on item location curve. Not use Intersection because it won't find hip and valley ends.
                        Curve lc = LocationUtils.GetLocationCurveCurve(item);
                        // The reference line is unbound so that collinear beams beyond the item's
                        // ends still test as on the curve. A plain intersection test would miss
                        // hip and valley ends.
                        lc.MakeUnbound();

                        ElementId et = item.GetTypeId();
                        // A beam is kept only if it lies on the item's line within 0.001 and has
                        // exactly the same type as the item.
                        inlineBeams.RemoveAll
                                (x => !LocationUtils.GetLocationCurveCurve(x).IsOnCurve(lc, 0.001)
                                || x.GetTypeId().IntOrLong() != et.IntOrLong() //Remove items of different type
                                );

                        // The returned list may be empty if even the item fails the on-curve test.
                        return inlineBeams;
                    }
                }
            }
            catch
            {
            }


            // Whenever filtering leaves fewer than two candidates, or an error occurs, the side
            // falls back to the item alone.
            return new List<Element>() { item };
        }
    }
}

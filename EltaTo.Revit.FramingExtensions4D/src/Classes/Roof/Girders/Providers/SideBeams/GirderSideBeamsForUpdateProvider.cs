/*
 * Finds the two side beam runs that flank an existing girder, so the girder can be updated. A
 * search outline around the girder bounds a collector of other structural framing elements. These
 * are narrowed with the shared filter from GirderSideBeamsProvider. The remaining beams are then
 * grouped by the point where they cross the vertical plane that contains the girder, measured
 * along the girder from its start point. The groups nearest to and farthest from the start become
 * the From and To sides. The longest beam of each group is expanded into its inline run by
 * InlineBeamsProvider, and every failure path ends in null.
 */
using Ac.Mui;
using EltaTo.BimCore.Filtering.ElementFilters;
using EltaTo.BimCore.Filtering.ParameterFilters;
using EltaTo.BimCore.Filtering.SelectionFilters;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.BimCore.Services.Parameters.ParameterValues.Double;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Plane = Autodesk.Revit.DB.Plane;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    /// <summary>
    /// Provider used for creation of appropriate side beams for update operation.
    /// </summary>
    public class GirderSideBeamsForUpdateProvider : IValueProvider<GirderInsertionData, GirderSideBeams>
    {
        /// <summary>
        /// The document h
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// The search boundigb box outline provider
        /// </summary>
        private IValueProvider<Element, Outline> _searchBoundigBoxOutlineProvider;
        /// <summary>
        /// The inline beams provider
        /// </summary>
        private IValueProvider<Element, List<Element>> _inlineBeamsProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="GirderSideBeamsForUpdateProvider"/> class.
        /// </summary>
        /// <param name="docH">The document h.</param>
        public GirderSideBeamsForUpdateProvider(DocumentContainer docH)
        {
            _docH = docH;
            // This outline provider bounds the search around the girder itself, while
            // InlineBeamsProvider uses its own outline provider to search along each side beam.
            _searchBoundigBoxOutlineProvider = new SearchBoundigBoxOutlineProvider(docH);
            _inlineBeamsProvider = new InlineBeamsProvider(docH);
        }

        /// <summary>
        /// Provides all side items which are required for insertion. Picks right beams, right segments, right arrangements. <see cref="IValueProvider{T, TV}.Provide(T)" />
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <see cref="IValueProvider{T, TV}.Provide(T)" />
        /// </returns>
        public GirderSideBeams Provide(GirderInsertionData item)
        {
            // Stays null unless every step below succeeds, so callers must handle a null result.
            GirderSideBeams GCSIDE = null;
            try
            {
                Outline outline = this._searchBoundigBoxOutlineProvider.Provide(item.GirderInstance);
                if (outline != null)
                {
                    //Represents a filter that searches for elements based on their bounding box outline.
                    BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);

                    // Structural framing.
                    List<Element> candidateBeams = new FilteredElementCollector(this._docH.Doc).OfCategory(BuiltInCategoryUtils.FromK(CommonBuiltInCategories.STRUCTURAL_FRAMING)).Excluding(new List<ElementId>
                    {
                        item.GirderInstance.Id
                    }).WhereElementIsNotElementType().WherePasses(filter)
                        .ToList();
                    // At least two candidates are needed to form a From and a To side; one or none
                    // leaves the result null.
                    if (candidateBeams.Count > 1)
                    {
                        // This is the same filter used when the user picks beams: sloped hip,
                        // valley or common beams of the tool's material.
                        IFilter<Element> allowedBeamsFilter = GirderSideBeamsProvider.ConstructSelectionFilter(_docH);
                        candidateBeams.RemoveAll((Element x) => !allowedBeamsFilter.Belongs(x));
                        if (candidateBeams.Count > 1)
                        {
                            // Girder vertex point computations.
                            Curve lc = LocationUtils.GetLocationCurveCurveAsCopy(item.GirderInstance);
                            // Only the start point is used below, as the zero mark for measuring
                            // distances along the girder.
                            XYZ point = lc.GetEndPoint(0);
                            XYZ point2 = lc.GetEndPoint(1);
                            // The normal is the girder direction crossed with Z, so the plane is
                            // vertical and contains the girder line; a beam that crosses the
                            // girder's span meets it there.
                            Plane plane = PlaneUtils.NewPlane(VectorUtils.GetCrossProduct(lc.GetVectorOfCurve(), XYZ.BasisZ).Normalize(), lc.GetMiddlePointOfCurve());

                            // Maps a distance along the girder to the beams that cross it there,
                            // so several collinear pieces on one side end up in one group.
                            Dictionary<double, List<Element>> beamsByDistance = new Dictionary<double, List<Element>>();
                            foreach (Element beam in candidateBeams)
                            {
                                // Beams whose curve does not meet the plane return null and are
                                // skipped.
                                XYZ xyz = IntersectionUtils.CurvePlaneIntersection(LocationUtils.GetLocationCurveCurve(beam), plane, true);
                                if (xyz != null)
                                {
                                    XYZ pointProjectedPerpendicular = ProjectionUtils.GetPointProjectedPerpendicular(lc, xyz);
                                    if (pointProjectedPerpendicular != null)
                                    {
                                        // The distance runs from the girder start to the foot of
                                        // the crossing point on the girder, for example 0.0 for a
                                        // beam at the start and 12.0 for one at the far end.
                                        double dist = point.DistanceTo(pointProjectedPerpendicular);
                                        // Distances equal within IsDoublesEqual tolerance join the
                                        // existing group whose key was recorded first, so 12.0 and
                                        // 12.0000001 fall into the 12.0 group instead of opening a
                                        // new one.
                                        if (beamsByDistance.Any((KeyValuePair<double, List<Element>> x) => x.Key.IsDoublesEqual(dist)))
                                        {
                                            foreach (KeyValuePair<double, List<Element>> distanceGroup in beamsByDistance)
                                            {
                                                if (distanceGroup.Key.IsDoublesEqual(dist))
                                                {
                                                    distanceGroup.Value.Add(beam);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            beamsByDistance.Add(dist, new List<Element> { beam });
                                        }
                                    }
                                }
                            }

                            // Fewer than two distinct distances means only one side was found, and
                            // the result stays null.
                            if (beamsByDistance.Count > 1)
                            {
                                // Rebuilds the map in ascending key order, so the first entry is
                                // the group closest to the girder start and the last entry is the
                                // farthest.
                                beamsByDistance =
                                    beamsByDistance.OrderBy(x =>
                                        x.Key).ToDictionary(
                                        x => x.Key,
                                        y =>
                                            y.Value);

                                List<Element> elems1 = beamsByDistance.FirstOrDefault().Value;
                                List<Element> elems2 = beamsByDistance.LastOrDefault().Value;

                                // Within a group, the beam with the longest location curve is
                                // taken as the representative for the inline search.
                                Element el1 = elems1.OrderBy(x => LocationUtils.GetLocationCurveCurve(x).ApproximateLength)
                                    .LastOrDefault();
                                Element el2 = elems2.OrderBy(x => LocationUtils.GetLocationCurveCurve(x).ApproximateLength)
                                   .LastOrDefault();

                                // Each representative is replaced by every allowed beam lying on
                                // its line; if that search fails, InlineBeamsProvider returns a
                                // list holding only the representative.
                                elems1 = _inlineBeamsProvider.Provide(el1);
                                elems2 = _inlineBeamsProvider.Provide(el2);

                                // From and To follow the distance order from the girder start; no
                                // angle check is done here.
                                GCSIDE = new GirderSideBeams
                                {

                                    FromBeam = new GirderSideBeam
                                    {
                                        Beams = elems1
                                    },
                                    ToBeam = new GirderSideBeam
                                    {
                                        Beams = elems2
                                    }
                                };
                            }
                        }

                    }
                }
            }
            catch
            {
                //ignore
            }
            // Null when no outline is found, too few candidates remain, only one distance group
            // exists, or any step throws.
            return GCSIDE;
        }
    }
}

/*
 * Builds an Outline around a beam element for spatial searches. Both location curve endpoints are
 * pushed out by half the section width and height along the beam's side vectors, then ordered into
 * the corners Outline expects. Returns null when the side vectors are null or any step throws.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary
{
    public class SearchBoundigBoxOutlineProvider : IValueProvider<Element, Outline>
    {
        DocumentContainer _docH;

        IPositionVectorsCalculator _pvCalculator;


        public SearchBoundigBoxOutlineProvider(DocumentContainer docH)
        {
            _docH = docH;
            _pvCalculator = new BeamPositionVectorsCalculator();    
        }

        /// <summary>
        /// compute beam search bounding box for beam element
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public Outline? Provide(Element item)
        {
            try
            {
                var pv = _pvCalculator.Calculate(item, Transform.Identity);
                if (pv != null)
                {
                    Curve c = LocationUtils.GetLocationCurveCurveAsCopy(item);
                    XYZ pStart = CurveUtils.GetEndPoint(c, 0);
                    XYZ pEnd = CurveUtils.GetEndPoint(c, 1);

                    double B_2 = BeamUtils.GetB(item) / 2;
                    double H_2 = BeamUtils.GetH(item) / 2;

                    // E.g. B 0.2 and H 0.4 move the start point 0.1 along TableSide and 0.2 along
                    // FenceSide, and the end point by the same amounts along TopSide and
                    // FenceSideOp.
                    pStart = pStart + (pv.TableSide * B_2) + (pv.FenceSide * H_2);
                    pEnd = pEnd + (pv.TopSide * B_2) + (pv.FenceSideOp * H_2);

                    BoundingBoxUtils.FixBBoxMinMax(ref pStart, ref pEnd);

                    return new Outline(pStart, pEnd);
                }
            }
            catch
            {

            }
            return null;
        }
    }
}

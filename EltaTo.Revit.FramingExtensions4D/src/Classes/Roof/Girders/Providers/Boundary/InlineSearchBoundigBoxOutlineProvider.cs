using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry.Extensions;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary
{
    /// <summary>
    /// The sloped variant's box, lengthened far along the beam's line; meant for flat beams.
    /// </summary>
    public class InlineSearchBoundigBoxOutlineProvider : IValueProvider<Element, Outline>
    {
        DocumentContainer _docH;

        IPositionVectorsCalculator _pvCalculator;


        public InlineSearchBoundigBoxOutlineProvider(DocumentContainer docH)
        {
            _docH = docH;
            _pvCalculator = new BeamPositionVectorsCalculator();
        }


        /// <summary>
        /// compute flat beam search bounding box for beam element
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
                    // The curve is lengthened by 10000 at both ends before its endpoints are read,
                    // so the box reaches along the beam's line past both its ends.
                    c = CurveUtils.LenthenCurve(c, 10000, 10000); //for extraction girder insertion point
                    XYZ pStart = CurveUtils.GetEndPoint(c, 0);
                    XYZ pEnd = CurveUtils.GetEndPoint(c, 1);

                    double B_2 = BeamUtils.GetB(item) / 2;
                    double H_2 = BeamUtils.GetH(item) / 2;

                    pStart = pStart + (pv.TableSide * B_2) + (pv.FenceSide * H_2);
                    pEnd = pEnd + (pv.TopSide * B_2) + (pv.FenceSideOp * H_2);

                    // Corners are ordered per axis into min and max before building the Outline.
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

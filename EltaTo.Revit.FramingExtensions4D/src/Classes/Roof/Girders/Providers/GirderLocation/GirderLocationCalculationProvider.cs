/*
 * Computes a girder's location line from insertion data. Provide chooses an origin, a direction
 * and a distance according to Position. CalculateInsertionLine moves the origin by that distance
 * along the direction, builds a plane there with the direction as its normal, and intersects that
 * plane with the location curves of the From and To side beams. The two hits become the girder
 * line. Geometric failures come back as an ErrorMessage on the result, and an unhandled Position
 * returns null.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation
{
    public class GirderLocationCalculationProvider : IValueProvider<GirderInsertionData, GirderLocationCalculationResult>
    {
        private DocumentContainer _docH;
        public GirderLocationCalculationProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public GirderLocationCalculationResult Provide(GirderInsertionData girderInsertionData)
        {
            switch (girderInsertionData.Position)
            {
                // Measured downward from the ridge top plane: the origin lies on that plane and
                // the direction is opposite its normal, so a positive distance moves against the
                // normal.
                case PositionBy.VerticalDistanceFromTopRidge:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.RidgeBoundary.TopPlane.Origin,
                        girderInsertionData.RidgeBoundary.TopPlane.Normal.Negate(),
                        girderInsertionData.VerticalDistanceFromTopRidge
                    );
                // Measured from the ridge end plane against its normal, so the cutting plane stays
                // parallel to the end plane.
                case PositionBy.HorizontalDistanceFromTopRidge:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.RidgeBoundary.EndPlane.Origin,
                        girderInsertionData.RidgeBoundary.EndPlane.Normal.Negate(),
                        girderInsertionData.HorizontalDistanceFromTopRidge
                    );
                // Starts at X=Y=0 at the reference level's elevation, or 0 when no level is set,
                // and moves along the top plane normal. The cutting plane is therefore parallel to
                // the ridge top plane.
                case PositionBy.VerticalDistanceFromLevel:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        new XYZ(0, 0, (girderInsertionData.ReferenceLevel?.Elevation ?? 0)),
                        girderInsertionData.RidgeBoundary.TopPlane.Normal,
                        girderInsertionData.VerticalDistanceFromLevel
                        );
                // Starts at the midpoint of a copy of the reference element's location curve and
                // moves along the end plane normal, not against it as in the top-ridge case.
                case PositionBy.HorizontalDistanceFromElement:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.ReferenceElement.GetLocationCurveCurveAsCopy().GetMiddlePointOfCurve(),
                        girderInsertionData.RidgeBoundary.EndPlane.Normal,
                        girderInsertionData.HorizontalDistanceFromElement
                    );
                // Any other Position value yields null rather than a result carrying an error.
                default:
                    return null;
            }
        }

        private GirderLocationCalculationResult CalculateInsertionLine(GirderInsertionData girderInsertionData, XYZ origin, XYZ direction, double distance)
        {
            try
            {
                // Example: with origin (0,0,10), direction (0,0,-1) and distance 2, the startPoint
                // is (0,0,8), and the plane through it has normal (0,0,-1).
                var startPoint = origin + direction * distance;

                var vp = PlaneUtils.NewPlane(direction, startPoint);

                // Both side beam curves must cross the plane. A null from either one leads to the
                // localized error, which has its English fallback text.
                var lineStartPoint = IntersectionUtils.CurvePlaneIntersection(girderInsertionData.SideBeams.FromBeam.LC, vp, false);

                var lineEndPoint = IntersectionUtils.CurvePlaneIntersection(girderInsertionData.SideBeams.ToBeam.LC, vp, false);

                if (lineStartPoint != null && lineEndPoint != null)
                {
                    return new GirderLocationCalculationResult()
                    {
                        LC = LineUtils.NewLineBound(lineStartPoint, lineEndPoint)
                    };
                }
                else
                {
                    return new GirderLocationCalculationResult()
                    {
                        ErrorMessage = Localization.GetString("messageRidgeByPredefinedOffsetDoesNotIntersectFromTo", "Invalid offset. Rafters end points could not be found by predefined parameters")
                    };

                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are turned into an error result that carries the full exception text,
                // so callers only need to check ErrorMessage.
                return new GirderLocationCalculationResult()
                {
                    ErrorMessage = ex.ToString()
                };
            }
        }

        /// <summary>
        /// When the symbol's Sloped parameter is true, returns a translation along the ridge top
        /// plane normal by half of GetB() times the tangent of the datum slope angle. For example,
        /// GetB 0.5 at 45° gives 0.25. Otherwise it returns the identity.
        /// </summary>
        private Transform GetTransformForGirderTypeWithCutOffset(GirderInsertionData girderInsertionData, XYZ p)
        {
            if (girderInsertionData.GirderSymbol.GetParameterValueAsBooleanNotNullable("Sloped"))
            {
                var f1 = p.DistanceTo(girderInsertionData.RidgeBoundary.TopPlane.PointProjectionOnPlane(p));
                var f2 = girderInsertionData.GirderSymbol.GetB() / 2 * Math.Tan(girderInsertionData.Datum.SlopeAngle);
                return Transform.CreateTranslation(p + girderInsertionData.RidgeBoundary.TopPlane.Normal * f2 - p);
            }
            return Transform.Identity;
        }

        /// <summary>
        /// Returns a translation of the symbol's cut offset along the ridge bottom plane normal, or
        /// the identity when the cut offset equals 0 within the IsDoublesEqual comparison.
        /// </summary>
        private Transform GetTransformForSlopedGirderType(GirderInsertionData girderInsertionData, XYZ p)
        {
            var cutOffset = BeamCreator.GetCutOffset(girderInsertionData.GirderSymbol);
            if (!cutOffset.IsDoublesEqual(0))
            {
                return Transform.CreateTranslation(p + girderInsertionData.RidgeBoundary.BottomPlane.Normal * cutOffset - p);
            }
            return Transform.Identity;
        }
    }
}

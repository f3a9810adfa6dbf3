/*
 * Computes a girder's location line the same way as the plain location provider, but first
 * corrects vertical distances for the girder's cross-section. The vertical top-ridge distance
 * passes through RecalculateDistance, which adds the cut offset and removes a slope term. The
 * level-based case is converted into a signed depth below the ridge top plane, reduced by a
 * half-depth term and then recalculated the same way. The horizontal cases use the raw distance.
 * CalculateInsertionLine cuts both side beam curves with a plane at the shifted point and joins
 * the two hits, reporting failures through ErrorMessage.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation
{
    public class GirderLocationCalculationWithFormulasProvider : IValueProvider<
        GirderInsertionData, GirderLocationCalculationResult>
    {
        private DocumentContainer _docH;
        public GirderLocationCalculationWithFormulasProvider(DocumentContainer docH)
        {
            _docH = docH;
        }
        public GirderLocationCalculationResult Provide(GirderInsertionData girderInsertionData)
        {
            switch (girderInsertionData.Position)
            {
                // The user's distance is corrected by RecalculateDistance before the origin moves
                // down from the top plane.
                case PositionBy.VerticalDistanceFromTopRidge:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.RidgeBoundary.TopPlane.Origin,
                        girderInsertionData.RidgeBoundary.TopPlane.Normal.Negate(),
                        RecalculateDistance(girderInsertionData, girderInsertionData.VerticalDistanceFromTopRidge)
                    );
                // Horizontal distances get no cross-section correction.
                case PositionBy.HorizontalDistanceFromTopRidge:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.RidgeBoundary.EndPlane.Origin,
                        girderInsertionData.RidgeBoundary.EndPlane.Normal.Negate(),
                        girderInsertionData.HorizontalDistanceFromTopRidge
                    );
                case PositionBy.VerticalDistanceFromLevel:
                    // The level-based point is built as in the plain provider: X=Y=0 at the level
                    // elevation, or 0 without a level, moved along the top plane normal.
                    var p = new XYZ(0, 0, (girderInsertionData.ReferenceLevel?.Elevation ?? 0)) + girderInsertionData.RidgeBoundary.TopPlane.Normal * girderInsertionData.VerticalDistanceFromLevel;
                    // A point in front of the top plane (judged by its normal, with the given
                    // tolerance) gets a negative sign. This makes d the signed depth below the top
                    // plane, in the same sense as the top-ridge case's direction.
                    var isInFrontOfPlane = p.IsPointInFrontOfPlaneByNormal(girderInsertionData.RidgeBoundary.TopPlane, true, 0.017);
                    var signInFront = isInFrontOfPlane ? -1 : 1;
                    // The distance from p to its projection on the top plane is always
                    // non-negative, so its sign comes from signInFront alone.
                    var d = p.DistanceTo(girderInsertionData.RidgeBoundary.TopPlane.PointProjectionOnPlane(p)) * signInFront;
                    var beamSymbolD = ParametersWithValuesForInsertedGirderProvider.GetBeamSymbolD(_docH, girderInsertionData);
                    var slopeAngle = ParametersWithValuesForInsertedGirderProvider.GetSlopeAngle(girderInsertionData, "Slope_Angle");
                    // When either value is missing, d keeps the plain projected depth. Example:
                    // depth 0.6 at a 30° slope subtracts 0.3 / 0.866 ≈ 0.346.
                    if (beamSymbolD != null && slopeAngle != null)
                    {
                        d = d - (double)beamSymbolD.Value / 2 / Math.Cos((double)slopeAngle.Value);
                    }

                    // The level case is re-expressed as a distance below the ridge top, so it uses
                    // the same origin, direction and correction as the top-ridge case.
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.RidgeBoundary.TopPlane.Origin,
                        girderInsertionData.RidgeBoundary.TopPlane.Normal.Negate(),
                        RecalculateDistance(girderInsertionData, d)
                        );
                case PositionBy.HorizontalDistanceFromElement:
                    return CalculateInsertionLine(
                        girderInsertionData,
                        girderInsertionData.ReferenceElement.GetLocationCurveCurveAsCopy().GetMiddlePointOfCurve(),
                        girderInsertionData.RidgeBoundary.EndPlane.Normal,
                        girderInsertionData.HorizontalDistanceFromElement
                    );
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives the same correction that RecalculateDistance applies, but without an input
        /// distance: the cut offset, minus the slope term for symbols whose Sloped parameter is
        /// false.
        /// </summary>
        public double GetOffsetDistance(GirderInsertionData girderInsertionData)
        {
            var cutOffsetValue = BeamCreator.GetCutOffset(girderInsertionData.GirderSymbol);

            if (!girderInsertionData.GirderSymbol.GetParameterValueAsBooleanNotNullable("Sloped"))
            {
                var adjustmentDueToSlope = (girderInsertionData.GirderSymbol.GetB() / 2 * Math.Tan(girderInsertionData.Datum.SlopeAngle));
                //Subtract the slope adjustment from the offsetValue
                cutOffsetValue = cutOffsetValue - adjustmentDueToSlope;
            }
            return cutOffsetValue;
        }

        /// <summary>
        /// Example: a distance of 1.0, a cut offset of 0.1, GetB 0.4 and a 45° slope on a
        /// non-sloped symbol give 1.0 + 0.1 - 0.2 × 1 = 0.9. A sloped symbol would keep 1.1.
        /// </summary>
        private double RecalculateDistance(GirderInsertionData girderInsertionData, double verticalDistanceFromTopRidge)
        {
            var totalDistance = verticalDistanceFromTopRidge;
            var cutOffsetValue = BeamCreator.GetCutOffset(girderInsertionData.GirderSymbol);
            totalDistance = totalDistance + cutOffsetValue;

            if (!girderInsertionData.GirderSymbol.GetParameterValueAsBooleanNotNullable("Sloped"))
            {
                var adjustmentDueToSlope = (girderInsertionData.GirderSymbol.GetB() / 2 * Math.Tan(girderInsertionData.Datum.SlopeAngle));
                //Subtract the slope adjustment from the offsetValue
                totalDistance = totalDistance - adjustmentDueToSlope;
            }

            return totalDistance;
        }


        /// <summary>
        /// Moves the origin by the distance along the direction, cuts both side beam curves with a
        /// plane normal to that direction, and joins the two hits. A missed intersection or an
        /// exception becomes an ErrorMessage instead of a line.
        /// </summary>
        private GirderLocationCalculationResult CalculateInsertionLine(GirderInsertionData girderInsertionData, XYZ origin, XYZ direction, double distance)
        {
            try
            {
                var startPoint = origin + direction * distance;

                var vp = PlaneUtils.NewPlane(direction, startPoint);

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
                return new GirderLocationCalculationResult()
                {
                    ErrorMessage = ex.ToString()
                };
            }
        }

    }
}

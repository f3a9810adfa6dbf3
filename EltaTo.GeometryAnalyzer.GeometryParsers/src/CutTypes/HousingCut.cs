/*
 * Specialises the seat cut for housings and keeps an optional contour on the cut position plane
 * next to the inherited seat data. AreEqual accepts any seat cut. It treats this cut's width,
 * length and depth as matching when they are at least the other's, so the check is not symmetric.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.Geometry;
using EltaTo.Utilities;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class HousingCut : SeatCut
    {
        public HousingCut(CutInfo cutInfo) : base(cutInfo)
        {
        }

        public override string ToString()
        {
            // Reads the type from CutData rather than from the Type property, so CutData must be
            // set.
            return CutData.Type.ToString();
        }
        public override bool AreEqual(ICut other)
        {
            if (other is HousingCut || other is SeatCut)
            {
                SeatCut sc = other as SeatCut;
                // Points are compared within 0.0001, and angles go through IsAngleDifference0Or180
                // rather than plain equality. Example: a width of 12 here against 10 on the other
                // still passes, but 10 here against 12 fails.
                if (Position != sc.Position || Type != sc.Type ||
                    !InsertionPoint.IsTwoPointsEqualByDoubleComparison(sc.InsertionPoint, 0.0001) ||
                    !DepthPoint.IsTwoPointsEqualByDoubleComparison(sc.DepthPoint, 0.0001) ||
                    !DistanceFromStart1.IsDoublesEqual(sc.DistanceFromStart1) ||
                    !DistanceFromEnd1.IsDoublesEqual(sc.DistanceFromEnd1) ||
                    !DistanceFromReferenceSide.IsDoublesEqual(sc.DistanceFromReferenceSide) ||
                    !Bevel.IsDoublesEqual(sc.Bevel) ||
                    !RotationAngle.IsDoublesEqual(sc.RotationAngle) ||
                    !CutWidth.IsMoreOrEqual(sc.CutWidth) ||
                    !CutLenght.IsMoreOrEqual(sc.CutLenght) ||
                    !CutDepth.IsMoreOrEqual(sc.CutDepth) ||
                    !Angle.IsAngleDifference0Or180(sc.Angle))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        private List<Curve> _contour;
        /// <summary>
        /// Stores the list by reference. The getter returns that same list, or null until this is
        /// called.
        /// </summary>
        public void SetHousingContourOnCutPositionPlane(List<Curve> contour)
        {
            _contour = contour;
        }
        public List<Curve> GetHousingContourOnCutPositionPlane()
        {
            return _contour;
        }
    }
}

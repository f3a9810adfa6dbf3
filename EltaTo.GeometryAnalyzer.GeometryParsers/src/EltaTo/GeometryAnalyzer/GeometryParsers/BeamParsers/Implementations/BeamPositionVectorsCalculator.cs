using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Side directions of a line based beam from its location curve: the table and top sides lie
    /// across the beam's width (horizontal, square to the beam), the fence sides across its height.
    /// A vertical beam takes its width along the instance's hand direction.
    /// </summary>
    public class BeamPositionVectorsCalculator : IPositionVectorsCalculator
    {
        public BeamPositionVectors Calculate(Element element, Transform transform)
        {
            if (!(element?.Location is LocationCurve locationCurve) || locationCurve.Curve == null)
            {
                return null;
            }
            XYZ along = locationCurve.Curve.GetEndPoint(1) - locationCurve.Curve.GetEndPoint(0);
            if (along.GetLength() < 1e-9)
            {
                return null;
            }
            along = along.Normalize();
            XYZ width = XYZ.BasisZ.CrossProduct(along);
            if (width.GetLength() < 1e-9)
            {
                width = element is FamilyInstance fi ? fi.HandOrientation : XYZ.BasisX;
            }
            width = width.Normalize();
            XYZ height = along.CrossProduct(width).Normalize();
            transform ??= Transform.Identity;
            return new BeamPositionVectors
            {
                TableSide = transform.OfVector(width.Negate()),
                TopSide = transform.OfVector(width),
                FenceSide = transform.OfVector(height.Negate()),
                FenceSideOp = transform.OfVector(height)
            };
        }
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CylindricalFace, a face on a cylinder given by its axis and radius.
using System;

namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        private readonly XYZ[] _radius;

        public CylindricalFace(XYZ origin, XYZ axis, XYZ radiusVector)
        {
            Origin = origin;
            Axis = axis.Normalize();
            _radius = new[] { radiusVector, Axis.CrossProduct(radiusVector) };
        }

        public XYZ Origin { get; }

        public XYZ Axis { get; }

        public XYZ get_Radius(int index) => _radius[index];

        public override XYZ ComputeNormal(UV point) =>
            (_radius[0] * Math.Cos(point.U) + _radius[1] * Math.Sin(point.U)).Normalize();

        public override IntersectionResult Project(XYZ point)
        {
            XYZ onAxis = Origin + Axis * Axis.DotProduct(point - Origin);
            XYZ radial = point - onAxis;
            if (radial.IsZeroLength())
                return null;
            XYZ hit = onAxis + radial.Normalize() * _radius[0].GetLength();
            return new IntersectionResult { XYZPoint = hit, Distance = hit.DistanceTo(point) };
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            return SetComparisonResult.Disjoint;
        }
    }
}

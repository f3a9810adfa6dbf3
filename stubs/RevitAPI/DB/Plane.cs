// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Plane, a plane given by an origin and an orthonormal frame.
using System;

namespace Autodesk.Revit.DB
{
    public class Plane : Surface
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }

        public XYZ Normal { get; }

        public XYZ XVec { get; }

        public XYZ YVec { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            if (normal == null || normal.IsZeroLength())
                throw new Exceptions.ArgumentException("The normal is zero length.");
            XYZ n = normal.Normalize();
            // The x axis lies in the plane: the projection of the world X (or Y when the normal is along X).
            XYZ seed = Math.Abs(n.DotProduct(XYZ.BasisZ)) > 1 - 1.0e-9 ? XYZ.BasisX
                : n.CrossProduct(XYZ.BasisZ).Negate();
            XYZ x = seed.Subtract(n.Multiply(seed.DotProduct(n))).Normalize();
            XYZ y = n.CrossProduct(x).Normalize();
            return new Plane(origin, x, y, n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize();
            XYZ y = basisY.Normalize();
            return new Plane(origin, x, y, x.CrossProduct(y).Normalize());
        }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ normal = point2.Subtract(point1).CrossProduct(point3.Subtract(point1));
            if (normal.IsZeroLength())
                throw new Exceptions.ArgumentsInconsistentException("The points are collinear.");
            XYZ x = point2.Subtract(point1).Normalize();
            XYZ n = normal.Normalize();
            return new Plane(point1, x, n.CrossProduct(x).Normalize(), n);
        }

        public override void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ v = point.Subtract(Origin);
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = Math.Abs(v.DotProduct(Normal));
        }

        public override XYZ Evaluate(UV parameters) => Origin.Add(XVec.Multiply(parameters.U)).Add(YVec.Multiply(parameters.V));

        public double SignedDistanceTo(XYZ point) => point.Subtract(Origin).DotProduct(Normal);
    }
}

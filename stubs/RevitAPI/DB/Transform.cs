// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Transform, an affine map (origin and three basis vectors).
using System;

namespace Autodesk.Revit.DB
{
    public class Transform : APIObject
    {
        /// <summary>
        /// A null source gives a NullReferenceException here, where the host throws
        /// ArgumentNullException.
        /// </summary>
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public XYZ Origin { get; set; }

        public XYZ BasisX { get; set; }

        public XYZ BasisY { get; set; }

        public XYZ BasisZ { get; set; }

        public double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public double Scale => BasisX.GetLength();

        public bool IsTranslation =>
            BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < 1.0e-15)
                    throw new InvalidOperationException("The transform is not invertible.");
                // Rows of the inverse linear part are the cross products of the columns divided by the determinant.
                XYZ r0 = BasisY.CrossProduct(BasisZ).Divide(det);
                XYZ r1 = BasisZ.CrossProduct(BasisX).Divide(det);
                XYZ r2 = BasisX.CrossProduct(BasisY).Divide(det);
                var inverse = new Transform(
                    XYZ.Zero,
                    new XYZ(r0.X, r1.X, r2.X),
                    new XYZ(r0.Y, r1.Y, r2.Y),
                    new XYZ(r0.Z, r1.Z, r2.Z));
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            XYZ Rotate(XYZ v) => v.Multiply(c).Add(k.CrossProduct(v).Multiply(s)).Add(k.Multiply(k.DotProduct(v) * (1 - c)));
            var rotation = new Transform(XYZ.Zero, Rotate(XYZ.BasisX), Rotate(XYZ.BasisY), Rotate(XYZ.BasisZ));
            rotation.Origin = origin.Subtract(rotation.OfVector(origin));
            return rotation;
        }

        public static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal.Normalize();
            XYZ Reflect(XYZ v) => v.Subtract(n.Multiply(2 * v.DotProduct(n)));
            var reflection = new Transform(XYZ.Zero, Reflect(XYZ.BasisX), Reflect(XYZ.BasisY), Reflect(XYZ.BasisZ));
            reflection.Origin = n.Multiply(2 * plane.Origin.DotProduct(n));
            return reflection;
        }

        public XYZ OfPoint(XYZ point) => OfVector(point).Add(Origin);

        public XYZ OfVector(XYZ vector) =>
            BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));

        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SolidUtils.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform) =>
            new Solid(
                solid.FaceList.Select(f => TransformedFace(f, transform)),
                solid.EdgeList.Select(e => new Edge(e.AsCurve()?.CreateTransformed(transform))),
                solid.Volume);

        public static Solid Clone(Solid solid) => new Solid(solid.FaceList, solid.EdgeList, solid.Volume);

        private static Face TransformedFace(Face face, Transform transform)
        {
            List<CurveLoop> loops = face.Loops.Select(l => CurveLoop.CreateViaTransform(l, transform)).ToList();
            if (face is PlanarFace planar)
                return new PlanarFace(Plane.CreateByOriginAndBasis(transform.OfPoint(planar.Origin), transform.OfVector(planar.XVector), transform.OfVector(planar.YVector)), loops) { Reference = face.Reference, MaterialElementId = face.MaterialElementId };
            // A face that is not planar is returned unmoved here, while Revit's CreateTransformed
            // transforms the whole solid.
            return face;
        }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.ExtensionMethods
{
    public static class FaceExtensionMethods
    {
        /// <summary>
        /// Half the side of the square face that stands for the face's whole plane.
        /// </summary>
        public const double BoundingHalfSize = 10000;

        /// <summary>
        /// Unbound line along the cylinder's axis through its origin.
        /// </summary>
        public static Curve CylindricalFaceAxis(this CylindricalFace cf)
        {
            return Line.CreateUnbound(cf.Origin, cf.Axis);
        }

        public static double CylindricalFaceRadius(this CylindricalFace cf)
        {
            return cf.get_Radius(0).GetLength();
        }

        /// <summary>
        /// A square face in the face's plane, BoundingHalfSize each way from its origin along the
        /// face's X and Y vectors: it stands for the face's whole plane where a curve misses the
        /// face itself.
        /// </summary>
        public static PlanarFace GetBoundingPlanarFaceByFacePlaneVectors(this PlanarFace pf)
        {
            var x = pf.XVector * BoundingHalfSize;
            var y = pf.YVector * BoundingHalfSize;
            var corners = new[] { pf.Origin - x - y, pf.Origin + x - y, pf.Origin + x + y, pf.Origin - x + y };

            var loop = new List<Curve>();
            for (int i = 0; i < corners.Length; i++)
                loop.Add(Line.CreateBound(corners[i], corners[(i + 1) % corners.Length]));

            return new PlanarFace(Plane.CreateByOriginAndBasis(pf.Origin, pf.XVector, pf.YVector), new List<CurveLoop>() { CurveLoop.Create(loop) });
        }
    }
}

using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.Geometry
{
    /// <summary>
    /// The axes of a frame laid on a host: left to right along the host, bottom to top, and the
    /// normal, which is left to right crossed with bottom to top.
    /// </summary>
    public class FrameVectors : FrameVectorBase
    {
        public FrameVectors()
        {
        }

        public FrameVectors(FrameVectorBase vectors)
        {
            LeftToRight = vectors.LeftToRight;
            BottomToTop = vectors.BottomToTop;
            Normal = vectors.Normal;
        }

        /// <summary>
        /// A host with a location line (a wall) is framed standing: left to right from the
        /// line's start to its end and bottom to top upwards. A host without one (a floor, a roof)
        /// is framed lying, facing up, left to right along the longer side of its extent; on a
        /// sloped top face it faces along the face, left to right level and bottom to top up the
        /// slope.
        /// </summary>
        public FrameVectors(Element host)
        {
            Curve line = LocationUtils.GetLocationCurveCurve(host);
            if (line != null)
            {
                LeftToRight = (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
                BottomToTop = XYZ.BasisZ;
                Normal = LeftToRight.CrossProduct(BottomToTop).Normalize();
                return;
            }

            PlanarFace top = (host.get_Geometry(new Options()) ?? Enumerable.Empty<GeometryObject>()).OfType<Solid>()
                .SelectMany(x => x.Faces.Cast<Face>()).OfType<PlanarFace>().Where(x => x.FaceNormal.Z > 1e-9)
                .OrderByDescending(x => x.Area).FirstOrDefault();
            if (top != null && !top.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ))
            {
                Normal = top.FaceNormal;
                LeftToRight = XYZ.BasisZ.CrossProduct(Normal).Normalize();
                BottomToTop = Normal.CrossProduct(LeftToRight).Normalize();
                return;
            }

            BoundingBoxXYZ box = host.get_BoundingBox(null);
            bool alongX = box == null || box.Max.X - box.Min.X >= box.Max.Y - box.Min.Y;
            Normal = XYZ.BasisZ;
            LeftToRight = alongX ? XYZ.BasisX : XYZ.BasisY;
            BottomToTop = Normal.CrossProduct(LeftToRight).Normalize();
        }
    }
}

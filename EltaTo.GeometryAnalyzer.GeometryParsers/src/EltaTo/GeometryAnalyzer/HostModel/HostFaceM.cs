using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.HostModel
{
    /// <summary>
    /// A face of a host with its directions: the outward normal, bottom to top up the slope in the
    /// face's plane, and left to right level along the face (horizontal faces run bottom to top
    /// along Y).
    /// </summary>
    public class HostFaceM
    {
        private const double Tolerance = 1e-9;

        public HostFaceM(FaceInfo faceInfo)
        {
            FaceI = faceInfo;
            var normal = faceInfo.N.Normalize();
            if (faceInfo.TLinked != null)
            {
                normal = faceInfo.TLinked.OfVector(normal).Normalize();
            }

            var up = XYZ.BasisZ - normal * normal.DotProduct(XYZ.BasisZ);
            var bottomToTop = up.GetLength() < Tolerance ? XYZ.BasisY : up.Normalize();
            FaceVectors = FrameVectorBase.Create(normal, bottomToTop.CrossProduct(normal).Normalize(), bottomToTop);
        }

        public FaceInfo FaceI { get; }

        public FrameVectorBase FaceVectors { get; }

        public string Guid => FaceI.GUID;

        /// <summary>
        /// The angle of the face to the horizontal, in radians.
        /// </summary>
        public double Slope => FaceVectors.Normal.AngleTo(XYZ.BasisZ);

        /// <summary>
        /// A face that looks upward: a roof's top surface.
        /// </summary>
        public bool IsTop => FaceVectors.Normal.Z > Tolerance;
    }
}

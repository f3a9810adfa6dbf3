using Autodesk.Revit.DB;
using EltaTo.Geometry.Models;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.HostModel;

namespace EltaTo.GeometryAnalyzer.Models
{
    /// <summary>
    /// A beam a roof needs along an edge where two of its faces meet: a hip, valley or ridge, with
    /// the faces on its left and right as seen looking along the edge. LC is the edge in the
    /// roof's own coordinates, LCTransformed the same edge in the current document (they differ
    /// for a roof in a linked file).
    /// </summary>
    public class RoofBeamM
    {
        public RoofBeamM(RoofBeamType roofBeamType, Curve lc, Transform tLinked, HostFaceM leftFace, HostFaceM rightFace)
        {
            RoofbeamType = roofBeamType;
            LC = lc;
            LCTransformed = tLinked == null ? lc : lc.CreateTransformed(tLinked);
            LeftFace = leftFace;
            RightFace = rightFace;
        }

        public RoofBeamType RoofbeamType { get; }

        public Curve LC { get; }

        public Curve LCTransformed { get; }

        public HostFaceM LeftFace { get; }

        public HostFaceM RightFace { get; }

        /// <summary>
        /// How the edges of the two faces lie along the beam's line.
        /// </summary>
        public CurvesConnectionType ConnectionType { get; set; }

        public double GetLeftSlope() => LeftFace?.Slope ?? 0;

        public double GetRightSlope() => RightFace?.Slope ?? 0;

        /// <summary>
        /// The slope of the roof at the beam: its left face's, else its right face's, in radians.
        /// </summary>
        public double GetRoofSlope() => LeftFace != null ? LeftFace.Slope : GetRightSlope();
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Where the top and the bottom of a frame meet at an end (a triangle), its top and bottom
    /// plates meet at the apex.
    /// </summary>
    public class TopBottomTriangleManager
    {
        private readonly WallFramingManager _frameManager;

        public TopBottomTriangleManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// At each triangle end the top and bottom plates nearest the end are cut at that end by
        /// the angle between them, so each stops against the other, and their solids are joined.
        /// </summary>
        public void FixTopBottomPlatesPositionsForTriangle()
        {
            TotalFrame frame = _frameManager.Frame;
            Document doc = _frameManager.FrameHost.Document;
            XYZ leftToRight = _frameManager.FramesVectors.LeftToRight;
            foreach (EndFrameSegment end in (frame.SideSegments ?? new List<EndFrameSegment>()).Where(x => x.ProfileCurve != null && x.IsTriangle()))
            {
                bool left = end.Side == FrameSide.Left;
                Plane endPlane = Plane.CreateByNormalAndOrigin(left ? leftToRight : leftToRight.Negate(), end.ProfileCurve.GetStartPoint());
                ProfileSegment top = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, frame.GetTopPlateSegments(false), new List<ProfileSegment>());
                ProfileSegment bottom = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, frame.GetBottomPlateSegments(false), new List<ProfileSegment>());
                if (top?.ProfileCurve == null || bottom?.ProfileCurve == null)
                {
                    continue;
                }

                double angle = top.ProfileCurve.GetVector().GetRealAngle(bottom.ProfileCurve.GetVector());
                angle = System.Math.Min(angle, System.Math.PI - angle);
                string parameter = left ? GLOBAL_PARAMETERS.SLOPE_START : GLOBAL_PARAMETERS.SLOPE_END;
                var topBeams = top.GetAllBeams(doc);
                var bottomBeams = bottom.GetAllBeams(doc);
                foreach (FamilyInstance beam in topBeams.Concat(bottomBeams))
                {
                    FramingParameterUtils.SetParameterValue(beam, parameter, angle);
                }

                foreach (FamilyInstance topBeam in topBeams)
                {
                    foreach (FamilyInstance bottomBeam in bottomBeams.Where(x => !JoinGeometryUtils.AreElementsJoined(doc, topBeam, x)))
                    {
                        JoinGeometryUtils.JoinGeometry(doc, topBeam, bottomBeam);
                    }
                }
            }
        }
    }
}

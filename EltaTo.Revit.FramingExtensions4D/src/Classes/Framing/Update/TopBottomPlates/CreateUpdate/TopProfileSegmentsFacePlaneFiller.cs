using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The faces the top plates of a frame lie against.
    /// </summary>
    public class TopProfileSegmentsFacePlaneFiller
    {
        private readonly TotalFrame _frame;

        public TopProfileSegmentsFacePlaneFiller(TotalFrame frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// The normal of the face under the top segment: the host's face it was laid on, else
        /// the plane through the segment across the frame.
        /// </summary>
        public XYZ GetNormal(ProfileSegment segment)
        {
            XYZ faceNormal = segment.CurveFacePlane?.Plane?.Normal;
            if (faceNormal != null)
            {
                return faceNormal;
            }

            return segment.ProfileCurve.GetVector().CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal).Normalize();
        }
    }
}

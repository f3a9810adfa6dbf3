using Autodesk.Revit.DB;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveModelUtils
    {
        /// <summary>
        /// The profile of the host in its layer read as bottom, sides and top, with the frame's
        /// left-to-right direction and the bottom-to-top direction of the layer's plane (the
        /// host's own where the profile has no plane).
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(FramingHost frameHost, HostObjectProfileInLayer frameHostProfile, XYZ leftToRight)
        {
            XYZ bottomToTop = frameHostProfile.ProfilePlane?.BottomToTop ?? frameHost.Fv.BottomToTop;
            return ProfileCurveModelAnalyzer.GetProfileCurveModel(frameHostProfile.Profile, null, leftToRight, bottomToTop);
        }
    }
}

using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Rules the top and bottom plate updaters share on which profile segments take plates.
    /// </summary>
    public static class FullTopBottomProfileUpdaterBase
    {
        /// <summary>
        /// A segment takes plates when it has a curve, unless it stands upright (along
        /// bottom-to-top) where corner ridges are framed: the ridge stands in its place.
        /// </summary>
        public static bool TopProfileIsValid(ProfileSegment segment, XYZ bottomToTop, bool isCornerRidges)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null)
            {
                return false;
            }

            return !(isCornerRidges && IsAlong(curve, bottomToTop));
        }

        /// <summary>
        /// The insert curve stands upright in the frame (along bottom-to-top) and is shorter than
        /// the length a vertical stud must have to be placed.
        /// </summary>
        public static bool IfVerticalAndLengthIsLessThenMinAllowed(TotalFrame frame, Curve insertCurve)
        {
            XYZ bottomToTop = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            if (insertCurve == null || bottomToTop == null || !IsAlong(insertCurve, bottomToTop))
            {
                return false;
            }

            return insertCurve.Length < frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.VerticalStud);
        }

        private static bool IsAlong(Curve curve, XYZ direction)
        {
            return curve.GetVectorOfCurve().AreParallel(direction);
        }
    }
}

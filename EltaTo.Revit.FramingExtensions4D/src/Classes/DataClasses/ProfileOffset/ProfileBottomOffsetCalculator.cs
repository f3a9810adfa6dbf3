using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    /// <summary>
    /// How far above the frame's bottom profile the bottom plates stand.
    /// </summary>
    public static class ProfileBottomOffsetCalculator
    {
        /// <summary>
        /// The frame's bottom offset for its plates, measured along the profile at the segment
        /// given (a sloped or roof-sloped segment takes it longer); as it is without a segment.
        /// </summary>
        public static double GetBottomOffset(TotalFrame frame, ProfileSegment segment)
        {
            if (frame == null)
            {
                return 0;
            }

            double offset = frame.GetBottomOffset(true);
            return segment == null
                ? offset
                : WallFramingManager.GetBottomPlateAppliedOffset(segment, offset, frame.IsBottomRotateBySlope(segment));
        }
    }
}

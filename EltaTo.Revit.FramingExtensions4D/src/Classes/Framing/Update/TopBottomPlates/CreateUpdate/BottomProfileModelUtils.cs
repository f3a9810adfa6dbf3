using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The current bottom profile of a frame brought to the needed one.
    /// </summary>
    public static class BottomProfileModelUtils
    {
        /// <summary>
        /// The bottom profile is laid anew (its nodes change) when the needed one has another
        /// shape.
        /// </summary>
        public static bool RecreateAllBottom(BottomProfileModel current, BottomProfileModel needed)
        {
            if (current == null || needed == null)
            {
                return false;
            }

            return ProfileModelSyncUtils.ShapeDiffers(current.LeftSegmentGroup?.Segments, current.RightSegmentGroup?.Segments, current.ProfileNodes,
                needed.LeftSegmentGroup?.Segments, needed.RightSegmentGroup?.Segments, needed.ProfileNodes);
        }

        /// <summary>
        /// The current segments take the needed ones' data; the nodes (and the nodes the segments
        /// run between) change where that is allowed or the profile is laid anew.
        /// </summary>
        public static void UpdateBottomProfileFromNeeded(BottomProfileModel current, BottomProfileModel needed, bool canChangeProfileNodes, bool recreated)
        {
            if (current == null || needed == null)
            {
                return;
            }

            bool changeNodes = canChangeProfileNodes || recreated;
            current.LeftSegmentGroup ??= new LeftProfileSegmentGroup<BottomProfileSegment>();
            current.RightSegmentGroup ??= new RightProfileSegmentGroup<BottomProfileSegment>();
            ProfileModelSyncUtils.UpdateFromNeeded(current.LeftSegmentGroup.Segments, needed.LeftSegmentGroup?.Segments, changeNodes);
            ProfileModelSyncUtils.UpdateFromNeeded(current.RightSegmentGroup.Segments, needed.RightSegmentGroup?.Segments, changeNodes);
            if (changeNodes && needed.ProfileNodes != null)
            {
                current.ProfileNodes = needed.ProfileNodes;
            }
        }

        /// <summary>
        /// The ends of the bottom profile's segments: the outer ones end the profile, the inner
        /// ones (where segments meet) are not lengthened.
        /// </summary>
        public static void UpdateTopBottomInnerOffset(BottomProfileModel model, WallFramingManager framingManager, XYZ leftToRight)
        {
            if (model == null || leftToRight == null)
            {
                return;
            }

            ProfileModelSyncUtils.UpdateInnerEnds((model.LeftSegmentGroup?.Segments ?? Enumerable.Empty<BottomProfileSegment>())
                .Concat(model.RightSegmentGroup?.Segments ?? Enumerable.Empty<BottomProfileSegment>()), leftToRight);
        }
    }
}

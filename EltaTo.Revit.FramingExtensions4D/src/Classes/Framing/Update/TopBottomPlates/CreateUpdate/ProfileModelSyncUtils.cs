using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// What the top and bottom profile models share: comparing a current profile with the needed
    /// one, taking the needed one's data into the current segments, and the ends of the segments
    /// that meet inside the frame.
    /// </summary>
    internal static class ProfileModelSyncUtils
    {
        /// <summary>
        /// The needed profile has another shape than the current: another count of segments on
        /// either side or of nodes between them.
        /// </summary>
        public static bool ShapeDiffers<TSegment, TNode>(List<TSegment> currentLeft, List<TSegment> currentRight, List<TNode> currentNodes,
            List<TSegment> neededLeft, List<TSegment> neededRight, List<TNode> neededNodes)
        {
            return (currentLeft?.Count ?? 0) != (neededLeft?.Count ?? 0)
                   || (currentRight?.Count ?? 0) != (neededRight?.Count ?? 0)
                   || (currentNodes?.Count ?? 0) != (neededNodes?.Count ?? 0);
        }

        /// <summary>
        /// Each current segment takes the data of the needed one at its place (keeping its beams);
        /// needed segments past the current ones are added as they are. Current segments past the
        /// needed ones stay, for the sync that has the document to remove their beams.
        /// </summary>
        public static void UpdateFromNeeded<T>(List<T> current, List<T> needed, bool canChangeProfileNodes) where T : ProfileSegment
        {
            if (current == null || needed == null)
            {
                return;
            }

            for (int i = 0; i < needed.Count; i++)
            {
                if (i < current.Count)
                {
                    current[i].UpdateInfo(needed[i], canChangeProfileNodes);
                }
                else
                {
                    current.Add(needed[i]);
                }
            }
        }

        /// <summary>
        /// Along the frame's left-to-right direction the first segment ends the profile on the
        /// left and the last on the right; the ends where segments meet each other inside the
        /// frame are not lengthened (only the frame's ends are).
        /// </summary>
        public static void UpdateInnerEnds(IEnumerable<ProfileSegment> segments, XYZ leftToRight)
        {
            var ordered = (segments ?? Enumerable.Empty<ProfileSegment>())
                .Where(x => x?.ProfileCurve?.GetCurve() != null)
                .OrderBy(x => Middle(x.ProfileCurve.GetCurve()).DotProduct(leftToRight))
                .ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                ProfileSegment segment = ordered[i];
                Curve curve = segment.ProfileCurve.GetCurve();
                bool startIsLeft = curve.GetEndPoint(0).DotProduct(leftToRight) <= curve.GetEndPoint(1).DotProduct(leftToRight);
                segment.IsEndLeft = i == 0;
                segment.IsEndRight = i == ordered.Count - 1;
                if (i > 0)
                {
                    SetLengthen(segment, startIsLeft);
                }

                if (i < ordered.Count - 1)
                {
                    SetLengthen(segment, !startIsLeft);
                }
            }
        }

        private static void SetLengthen(ProfileSegment segment, bool atStart)
        {
            if (atStart)
            {
                segment.LengthenAnalyticalLines0 = 0;
            }
            else
            {
                segment.LengthenAnalyticalLines1 = 0;
            }
        }

        private static XYZ Middle(Curve curve)
        {
            return (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
        }
    }
}

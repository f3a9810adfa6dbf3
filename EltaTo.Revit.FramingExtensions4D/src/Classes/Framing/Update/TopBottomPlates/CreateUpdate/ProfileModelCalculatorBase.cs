using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// What the top and bottom profile model calculators share: the nodes an uncut plate segment
    /// runs between.
    /// </summary>
    public abstract class ProfileModelCalculatorBase
    {
        /// <summary>
        /// The uncut segment starts at the node on the left of the first of the segments it runs
        /// over (listed left to right); its left node is kept where no such node exists.
        /// </summary>
        public static void SetUncutLeftProfileNode(ProfileSegment uncut, List<ProfileSegment> segmentsLeftToRight, IEnumerable<ProfileNode> nodes)
        {
            var first = segmentsLeftToRight.FirstOrDefault();
            var node = first == null ? null : nodes.FirstOrDefault(x => x.RightSegmentUID == first.UID);
            if (node != null)
            {
                uncut.LeftNodeUID = node.UID;
            }
        }

        /// <summary>
        /// The uncut segment ends at the node on the right of the last of the segments it runs
        /// over (listed left to right); its right node is kept where no such node exists.
        /// </summary>
        public static void SetUncutRightProfileNode(ProfileSegment uncut, List<ProfileSegment> segmentsLeftToRight, IEnumerable<ProfileNode> nodes)
        {
            var last = segmentsLeftToRight.LastOrDefault();
            var node = last == null ? null : nodes.FirstOrDefault(x => x.LeftSegmentUID == last.UID);
            if (node != null)
            {
                uncut.RightNodeUID = node.UID;
            }
        }
    }
}

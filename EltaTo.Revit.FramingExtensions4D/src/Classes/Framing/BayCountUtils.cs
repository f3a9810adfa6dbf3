using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The bays a nogging row is limited to at a corner (L) connection: the start side is the
    /// frame's left end, the end side its right end.
    /// </summary>
    public static class BayCountUtils
    {
        /// <summary>
        /// The row's bays sit at one end of the frame, where an L connection takes them.
        /// </summary>
        public static bool IsLConnection(this BaysPossitionType bayPosition)
        {
            return bayPosition.IsStartOrEnd();
        }

        public static bool IsStartOrEnd(this BaysPossitionType bayPosition)
        {
            return bayPosition == BaysPossitionType.StartSide || bayPosition == BaysPossitionType.EndSide;
        }

        /// <summary>
        /// The bay position as the frame has it: a start or end side holds only when the frame
        /// ends there in an L connection, else the row spans both ends; other positions are kept.
        /// </summary>
        public static BaysPossitionType GetLBayPosition(TotalFrame frame, BaysPossitionType bayPosition)
        {
            if (!bayPosition.IsStartOrEnd())
            {
                return bayPosition;
            }

            var side = GetFrameSide(bayPosition);
            var sideSegment = frame?.SideSegments?.Find(x => x.Side == side);
            return sideSegment != null && sideSegment.JoinType.IsLOrLButt() ? bayPosition : BaysPossitionType.Both;
        }

        /// <summary>
        /// The bay position names this end of the wall, and the wall joins another there in an L
        /// connection, so the noggings are placed inside the join.
        /// </summary>
        public static bool IsWallEndSetAsPlaceNoggingsInsideJoin(EndFrameSegment sideSegment, BaysPossitionType bayPosition)
        {
            return sideSegment != null
                   && bayPosition.IsStartOrEnd()
                   && sideSegment.Side == GetFrameSide(bayPosition)
                   && sideSegment.JoinType.IsLOrLButt();
        }

        private static FrameSide GetFrameSide(BaysPossitionType bayPosition)
        {
            return bayPosition == BaysPossitionType.StartSide ? FrameSide.Left : FrameSide.Right;
        }
    }
}

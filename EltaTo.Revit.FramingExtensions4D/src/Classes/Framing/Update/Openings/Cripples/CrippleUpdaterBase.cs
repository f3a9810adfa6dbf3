using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    /// <summary>
    /// Rules the top and bottom cripple updaters share.
    /// </summary>
    public static class CrippleUpdaterBase
    {
        /// <summary>
        /// An opening that cuts out of the frame's end has no side members there: the cripple at
        /// its cut-out side is laid with the main cripples (in the last segment).
        /// </summary>
        public static bool IsSideProfileOpeningSideCrippleTogetherWithMainCripples(FrameOpening opening)
        {
            return opening?.OpeningInfo?.IsSideCutOutOpening(Frame.FrameSide.Undefined, true) == true;
        }
    }
}

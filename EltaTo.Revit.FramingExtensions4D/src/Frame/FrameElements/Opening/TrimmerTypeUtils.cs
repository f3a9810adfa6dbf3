namespace EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    /// <summary>
    /// Rules of the trimmer positions.
    /// </summary>
    public static class TrimmerTypeUtils
    {
        /// <summary>
        /// A single (not joined) opening has no split sill or header, and a trimmer from its
        /// header up to the top frame is allowed there only by a global setting.
        /// </summary>
        public static bool IsTrimmerPositionAllowedInUnJoinedOpening(this TrimmerType trimmerType)
        {
            return !trimmerType.IsFromHeader() && !IsOnSplittedSillOrHeader(trimmerType);
        }

        public static bool IsFromHeader(this TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.HeaderToTopFrame;
        }

        /// <summary>
        /// Whether the inner rows of a trimmer in this position may run otherwise (from the sill
        /// to the header, or from the header to the top frame): only a trimmer that passes the
        /// sill, from the bottom frame to the header or to the top frame.
        /// </summary>
        public static bool IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop(TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.BottomFrameToHeader || trimmerType == TrimmerType.BottomFrameToTopFrame;
        }

        private static bool IsOnSplittedSillOrHeader(TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.SillToSplittedHeader
                   || trimmerType == TrimmerType.SplittedSillToHeader
                   || trimmerType == TrimmerType.SplittedSillToSplittedHeader;
        }
    }
}

namespace EltaTo.SplitExtentions.Models
{
    /// <summary>
    /// Options of a layout split that come from the framing settings: whether a free split on both
    /// ends may fall back to the centre, and whether the start and end offsets (DGL, DGR) may be
    /// bigger than the stud spacing.
    /// </summary>
    public class LayoutSplitOptions
    {
        public LayoutSplitOptions(bool allowCenterForFreeBoth, bool allowDglrBiggerThenStudSpacing)
        {
            AllowCenterForFreeBoth = allowCenterForFreeBoth;
            AllowDglrBiggerThenStudSpacing = allowDglrBiggerThenStudSpacing;
        }

        public bool AllowCenterForFreeBoth { get; }

        public bool AllowDglrBiggerThenStudSpacing { get; }
    }
}

namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// The rule a panel is split by.
    /// </summary>
    public enum SplitBy
    {
        Middle,
        SartOffset,
        EndOffset,
        Both,
        FreeBoth,
        MaximalSpacing,
        ArrayFromMiddle,
        ByCountAndOffsets,
        ByMiddleAndArray,
        FromBothEnds,
        ByMaximalSpacingWhenNecessary,
        ByArrayFromMiddle,
        ByMiddleAndArrayFromMiddle,
    }
}

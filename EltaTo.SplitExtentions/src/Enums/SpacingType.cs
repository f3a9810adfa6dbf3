namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// How the split points are laid out along a host.
    /// </summary>
    public enum SpacingType
    {
        AroundInserts,
        ArrayFromMiddle,
        Both,
        ByMiddle,
        ByMiddleAndArray,
        End,
        FreeBoth,
        FromSelected,
        InHalf,
        InMiddle,
        MaximalSpacing,
        Middle,
        MiddleBetweenInserts,
        MiddleOfInserts,
        MiddleOfInsertsAndMiddleBetweenInserts,
        Start,
    }
}

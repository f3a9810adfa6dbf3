namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Where an array of noggings (or splits) starts: nowhere (no array), from the bottom, the top
    /// or the middle of the bay, from the higher element of a pair, or, for diagonal noggings, from
    /// the center or from the bottom towards the center.
    /// </summary>
    public enum ArrayFromTopBottom
    {
        None,
        FromBottom,
        FromTop,
        FromMiddle,
        FromHigherElementInPairFromBottom,
        FromHigherElementInPairFromTop,
        FromCenter,
        FromBottomWithCenter,
        FromBottomWithCenterLeft,
        FromBottomWithCenterRight
    }
}

namespace EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    /// <summary>
    /// From where to where a trimmer stud of an opening runs: from the bottom frame, the sill (or
    /// a split sill of joined openings) or the header, up to the sill, the header (or a split
    /// header), the top support header or the top frame (see TrimmerTypeUtils).
    /// </summary>
    public enum TrimmerType
    {
        BottomFrameToHeader,
        BottomFrameToSill,
        BottomFrameToTopFrame,
        BottomFrameToTopSupportHeader,
        SillToHeader,
        SillToTopFrame,
        HeaderToTopFrame,
        SillToSplittedHeader,
        SplittedSillToHeader,
        SplittedSillToSplittedHeader
    }
}

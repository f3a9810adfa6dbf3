namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// What a split works on: whole roofs, their segments or the side faces.
    /// </summary>
    public enum SplitType
    {
        RoofToRoof,
        RoofSegments,
        SegmentBySegment,
        SideByFace,
    }
}

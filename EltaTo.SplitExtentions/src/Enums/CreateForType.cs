namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// Which panels of a roof layout a command makes or removes: those of the roof's sides, those
    /// of the roof itself, both, or the frames made from the roof panels.
    /// </summary>
    public enum CreateForType
    {
        Both,
        SidePanels,
        RoofPanels,
        FramesFromRoofPanels,
    }
}

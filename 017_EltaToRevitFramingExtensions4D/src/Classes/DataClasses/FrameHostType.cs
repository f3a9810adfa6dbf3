namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The framing tool at work, by the kind of host it frames.
    /// </summary>
    public enum FrameHostType
    {
        WallFrame,
        FloorFrame,
        RoofFrame,
        TrussFrame,
        RafterFrame,
        CltFrame,
        FloorsThatSlope,
        Wall,
        Roof,
        Reilling,
        StandardDoor,
        CONTENT_HOST,
        FromFramingFramework,
        INSIDE_FRAME
    }
}

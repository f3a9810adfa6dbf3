namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The framing tool at work, by the kind of host it frames. Wall and Roof are the wall and roof
    /// tools under the names their add-ins set.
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
        Wall = WallFrame,
        Roof = RoofFrame,
        Reilling,
        StandardDoor,
        CONTENT_HOST,
        FromFramingFramework,
        INSIDE_FRAME
    }
}

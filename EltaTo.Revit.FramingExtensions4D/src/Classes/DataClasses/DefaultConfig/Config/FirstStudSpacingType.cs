namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// What the first stud's spacing is measured from: the frame's edge, or the edge of the frame
    /// host (walls only).
    /// </summary>
    public enum FirstStudSpacingType
    {
        FromFrameEdge,
        FromFrameHostEdge
    }
}

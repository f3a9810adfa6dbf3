namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The direction a siding trimming cut runs in; None for edges not cut along a direction.
    /// </summary>
    public enum SidingTrimmingCutDirection
    {
        None,
        BottomToTop,
        TopToBottom
    }
}

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Where across the marked face the marking text is placed.
    /// </summary>
    public enum BtlMarkingVerticalPosition
    {
        Top,
        Center,
        Bottom
    }
}

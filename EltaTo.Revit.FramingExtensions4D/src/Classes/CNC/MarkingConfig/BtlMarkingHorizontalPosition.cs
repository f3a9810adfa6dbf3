namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Where along the marked face the marking text is aligned.
    /// </summary>
    public enum BtlMarkingHorizontalPosition
    {
        Left,
        Center,
        Right
    }
}

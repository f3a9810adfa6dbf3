namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Where along a member its marking text is placed: at its start, centre or end.
    /// </summary>
    public enum TextPositioningType
    {
        Start,
        Center,
        End
    }
}

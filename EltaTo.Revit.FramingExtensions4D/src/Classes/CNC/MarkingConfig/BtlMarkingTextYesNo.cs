namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Whether the CNC export writes the marking text of a member.
    /// </summary>
    public enum BtlMarkingTextYesNo
    {
        No,
        Yes
    }
}

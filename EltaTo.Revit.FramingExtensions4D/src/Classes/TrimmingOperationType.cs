namespace EltaTo.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The machine operation that trims a sheathing or siding edge in the CNC export.
    /// </summary>
    public enum TrimmingOperationType
    {
        PAF,
        PSG
    }
}

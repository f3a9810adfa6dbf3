namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The side of a nailer on which its position is marked on the frame.
    /// </summary>
    public enum NailerMarkingSide
    {
        Both,
        Left,
        Right,
        Top,
        Bottom
    }
}

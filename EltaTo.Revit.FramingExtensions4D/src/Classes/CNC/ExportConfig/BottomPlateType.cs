namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How the bottom plates of a frame are written to the CNC export; a new configuration keeps the
    /// first kind.
    /// </summary>
    public enum BottomPlateType
    {
        AsPlate
    }
}

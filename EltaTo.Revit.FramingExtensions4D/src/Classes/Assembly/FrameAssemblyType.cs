namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// What an element that carries framing assembly information stands for.
    /// </summary>
    public enum FrameAssemblyType
    {
        None,
        FramedPart
    }
}

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The framing assembly information stored on an element.
    /// </summary>
    public class FrameAssemblyInfo
    {
        public FrameAssemblyType FrameAssemblyType { get; set; }
    }
}

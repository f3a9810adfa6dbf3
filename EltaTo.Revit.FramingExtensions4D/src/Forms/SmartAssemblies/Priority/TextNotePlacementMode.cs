namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// How the text notes of the dimensions of a smart assembly view are placed.
    /// </summary>
    public enum TextNotePlacementMode
    {
        DefaultSmartAssemblies
    }
}

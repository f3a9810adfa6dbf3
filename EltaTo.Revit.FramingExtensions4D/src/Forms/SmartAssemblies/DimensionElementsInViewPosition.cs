namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// The groups of dimensions of an element in an assembly view, by the side they are placed on.
    /// </summary>
    public enum DimensionElementsInViewPosition
    {
        Sides,
        Front,
        Back
    }
}

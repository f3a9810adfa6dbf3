namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where the total dimension of an assembly view lies: outside the other dimension lines or
    /// next to the element.
    /// </summary>
    public enum TotalDimensionPositioningRule
    {
        Outermost,
        NextToElement
    }
}

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where a dimension between a host element and its edge rebars lies.
    /// </summary>
    public enum FreeDimensionPositioningRule
    {
        NearestToElement,
        OutsideHostElement
    }
}

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where the total dimension of an assembly view lies, a setting saved with the dimensioning
    /// configuration. The views' total dimension is placed next to the element, at the
    /// configuration's distance; saving and reading the configuration need that value named.
    /// </summary>
    public enum TotalDimensionPositioningRule
    {
        NextToElement
    }
}

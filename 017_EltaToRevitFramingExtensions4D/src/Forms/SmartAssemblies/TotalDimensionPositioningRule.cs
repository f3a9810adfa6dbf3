namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where the total dimension of an assembly view lies (a stored setting; no value is named yet).
    /// </summary>
    public enum TotalDimensionPositioningRule
    {
    }
}

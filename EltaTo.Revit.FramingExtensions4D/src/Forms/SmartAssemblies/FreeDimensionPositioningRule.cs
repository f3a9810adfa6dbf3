namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Where a dimension between a host element and its edge rebars lies (a stored setting; no value
    /// is named yet).
    /// </summary>
    public enum FreeDimensionPositioningRule
    {
    }
}

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// How the default position of rebar dimensions is found (a stored setting; no value is named
    /// yet).
    /// </summary>
    public enum RebarDimensionPositioningRules
    {
    }
}

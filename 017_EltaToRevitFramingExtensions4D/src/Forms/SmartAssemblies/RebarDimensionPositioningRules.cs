namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// How the default position of rebar dimensions between the host element and the edge rebars
    /// is found.
    /// </summary>
    public enum RebarDimensionPositioningRules
    {
        NoRule,
        NearestHostFace
    }
}

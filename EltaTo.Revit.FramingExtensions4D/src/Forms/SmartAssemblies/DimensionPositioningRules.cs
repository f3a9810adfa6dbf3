namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// How the dimensions of an assembly view are placed; without a rule they go to the top, left,
    /// bottom and right of the element.
    /// </summary>
    public enum DimensionPositioningRules
    {
        NoRule
    }
}

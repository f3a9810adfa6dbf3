namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// How the dimensions of an assembly view are placed: without a rule they go to the top, left,
    /// bottom and right of the element; by the horizontal and vertical rule the opening and cut
    /// settings choose which of the two directions are dimensioned.
    /// </summary>
    public enum DimensionPositioningRules
    {
        NoRule,
        HorizontalAndVertical
    }
}

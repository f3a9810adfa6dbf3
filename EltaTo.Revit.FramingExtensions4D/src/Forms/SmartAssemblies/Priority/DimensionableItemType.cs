namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// Kinds of things an assembly view dimensions, in the order of their priority settings.
    /// </summary>
    public enum DimensionableItemType
    {
        SmartDimensions,
        TotalDimenison,
        Openings,
        ClosedLoopHoles,
        CutOpeningByDepth,
        CutOpeningNonStandart,
        CutHole,
        HostedElements,
        HostedSteelElements,
        HostedMasses,
        Rebar,
        Grid,
        GravityPoint
    }
}

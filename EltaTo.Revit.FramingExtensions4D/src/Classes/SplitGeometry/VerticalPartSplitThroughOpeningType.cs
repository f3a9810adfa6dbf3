namespace EltaTo.Revit.FramingExtensions4D.Classes.SplitGeometry
{
    /// <summary>
    /// How the vertical split lines of sheathing parts run past an opening; Throughout runs
    /// them through the opening.
    /// </summary>
    public enum VerticalPartSplitThroughOpeningType
    {
        Throughout
    }
}

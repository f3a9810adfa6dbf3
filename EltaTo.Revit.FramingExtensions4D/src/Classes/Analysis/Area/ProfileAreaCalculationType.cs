namespace EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    /// <summary>
    /// Whether a layer's area is measured with its openings cut out (inner loops) or as the
    /// gross area inside its outline.
    /// </summary>
    public enum ProfileAreaCalculationType
    {
        WithInnerLoops,
        WithoutInnerLoops
    }
}

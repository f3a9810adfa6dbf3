namespace EltaTo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Orientation of a cut or tool relative to the beam.
    /// </summary>
    public enum VectorDirection
    {
        Bidirectional,
        Vertical,
        OL,
        left,
        right
    }
}

namespace EltaTo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Side of the beam a cut lies on: the two ends (Left at the start, Right at the end) and the
    /// four long sides around the beam axis. None until a parser places the cut.
    /// </summary>
    public enum CutPosition
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        Front,
        Back
    }
}

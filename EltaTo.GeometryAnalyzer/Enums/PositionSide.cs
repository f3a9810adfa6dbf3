namespace EltaTo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Side of the beam face a machine operation is made from.
    /// </summary>
    public enum PositionSide
    {
    }
}

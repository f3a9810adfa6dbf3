namespace EltaTo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Shape of the tenon (and of the mortise made for it).
    /// </summary>
    public enum TenonShape
    {
        Round
    }
}

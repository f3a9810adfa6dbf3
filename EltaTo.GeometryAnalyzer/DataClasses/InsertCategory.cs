namespace EltaTo.GeometryAnalyzer.DataClasses
{
    /// <summary>
    /// Kinds of inserts (openings) found in a host.
    /// </summary>
    public enum InsertCategory
    {
        Door,
        Window,
        CurtainWall,
        CurtainWallPanel,
        CurtainWallMullion,
    }
}

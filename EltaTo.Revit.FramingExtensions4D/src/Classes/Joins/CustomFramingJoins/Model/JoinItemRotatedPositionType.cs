namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Where an item turned by 90 degrees lies in a custom join (see JoinItemRotatedPositionTypeUtils).
    /// </summary>
    public enum JoinItemRotatedPositionType
    {
        Undefined,
        Standart,
        OriginalStraight,
        Center,
        CenterExternal,
        CenterInternal,
        External,
        ExternalOutside,
        Internal,
        InternalOutside,
        Automatic,
        AutomaticDepthByJoining,
        OppositeSideOfConnectedWall,
        OutsideNearConnectedWall
    }
}

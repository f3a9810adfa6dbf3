namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Where an item of a custom join lies across the joined member: its standard place, the center or one of the sides (what side 1 and 2 mean depends on the member, see JoinItemPositionUtils), or the head of the joined member, where an item must attach to a neighbour.
    /// </summary>
    public enum JoinItemPossition
    {
        Standart,
        Center,
        CenterSide1,
        CenterSide2,
        ExternalSide1,
        ExternalSide2,
        InternalSide1,
        InternalSide2,
        ConnectedLayerOppositeSideCenter,
        Head
    }
}

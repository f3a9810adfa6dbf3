namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// Where a part or sheet is split upright beside an opening: not at all, at the opening's side, or
/// on the nearest king stud or stud.
/// </summary>
public enum SplitVerticalyNearOpeningType
{
    Invalid,
    None,
    OnOpeningSide,
    OnNearestKing,
    OnNearestStud
}

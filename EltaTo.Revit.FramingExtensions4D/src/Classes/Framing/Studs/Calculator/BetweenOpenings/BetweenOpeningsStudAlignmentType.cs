namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

/// <summary>
/// What the studs between openings are laid out from: the outer face of the outermost trimmer or
/// king stud, its axis, or the opening sides themselves.
/// </summary>
public enum BetweenOpeningsStudAlignmentType
{
    AlignWithOpeningKingFace,
    AlignWithOpeningKinAxis,
    AlignWithOpeningSides
}

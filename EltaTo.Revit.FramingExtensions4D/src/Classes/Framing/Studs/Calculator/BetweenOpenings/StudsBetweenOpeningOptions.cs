namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

/// <summary>
/// How the planes that bound the studs between openings are found. A frame whose tool settings
/// carry these options lays its studs from its openings.
/// </summary>
public partial class StudsBetweenOpeningOptions
{
    public BetweenOpeningsStudAlignmentType AlignmentType { get; set; }

    /// <summary>
    /// When set, trimmers and king studs without volume bound the studs as well.
    /// </summary>
    public bool IncludeZeroVolumeElements { get; set; }

    /// <summary>
    /// When set, the studs are laid from both sides of each opening, outward to the middle between
    /// two openings or to the frame's end.
    /// </summary>
    public bool FromBothSidesOfOpenings { get; set; }
}

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

/// <summary>
/// How the planes that bound the studs between openings are found.
/// </summary>
public class StudsBetweenOpeningOptions
{
    public BetweenOpeningsStudAlignmentType AlignmentType { get; set; }

    /// <summary>
    /// When set, trimmers and king studs without volume bound the studs as well.
    /// </summary>
    public bool IncludeZeroVolumeElements { get; set; }
}

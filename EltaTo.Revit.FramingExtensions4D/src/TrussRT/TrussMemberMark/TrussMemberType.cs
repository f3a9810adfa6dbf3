namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;

using Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

/// <summary>
/// Define the role of each truss member, with localized labels.
/// </summary>
public enum TrussMemberType
{
    /// <summary>
    /// Invalid is the first member, so it has the value zero and is what a default or uninitialized
    /// TrussMemberType holds.
    /// </summary>
    [Localized("labelInvalid", "Invalid")] Invalid,
    [Localized("labelTopChord", "Top Chord")] TopChord,
    [Localized("labelBottomChord", "Bottom Chord")] BottomChord,
    [Localized("labelVerticalWeb", "Vertical Web")] VerticalWeb,
    [Localized("labelDiagonalWeb", "Diagonal Web")] DiagonalWeb
}

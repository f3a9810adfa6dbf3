namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// The kind of opening that sheathing is cut around; each kind has its own offsets.
/// </summary>
public enum SheathingOpeningType
{
    Window,
    Door,
    Opening
}

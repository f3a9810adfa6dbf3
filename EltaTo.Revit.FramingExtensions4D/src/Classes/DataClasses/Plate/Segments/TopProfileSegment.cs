using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A segment of the top profile that the top plates (or the top covers) are laid on; the
    /// framing steps tell it from a bottom segment by its kind.
    /// </summary>
    public class TopProfileSegment : ProfileSegment
    {
    }
}

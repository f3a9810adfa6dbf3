using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A node of the top profile.
    /// </summary>
    public class TopProfileNode : ProfileNode
    {
    }
}

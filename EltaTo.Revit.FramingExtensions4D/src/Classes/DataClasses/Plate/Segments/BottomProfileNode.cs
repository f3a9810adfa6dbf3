using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A node of the bottom profile.
    /// </summary>
    public class BottomProfileNode : ProfileNode
    {
    }
}

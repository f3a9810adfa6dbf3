namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A node of the top profile framed from the segment on its left.
    /// </summary>
    public class TopLeftProfileNode : TopProfileNode
    {
    }
}

namespace EltaTo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// An element to insert, with its binding status to the virtual grid.
    /// </summary>
    public class InsertedElement
    {
    }
}

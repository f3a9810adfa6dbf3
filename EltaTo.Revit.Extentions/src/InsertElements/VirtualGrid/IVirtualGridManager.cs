namespace EltaTo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// Holds all the virtual grids used in the current model.
    /// </summary>
    public interface IVirtualGridManager
    {
    }
}

using Autodesk.Revit.DB;

namespace EltaTo.Utilities.Extensions
{
    /// <summary>
    /// Creates element ids from stored numbers, whichever width the host keeps them in.
    /// </summary>
    public static class ElementIdWrapper
    {
        public static ElementId Create(long eItem)
        {
            return new ElementId(eItem);
        }
    }
}

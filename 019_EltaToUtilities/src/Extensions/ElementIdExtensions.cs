using Autodesk.Revit.DB;

namespace EltaTo.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>
        /// The id's value as a long, whatever width the host keeps it in; -1 for a null id.
        /// </summary>
        public static long IntOrLong(this ElementId id)
        {
            return id == null ? -1 : id.Value;
        }
    }
}

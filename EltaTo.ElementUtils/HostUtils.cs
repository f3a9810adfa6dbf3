using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The element another element is hosted by.
    /// </summary>
    public static class HostUtils
    {
        /// <summary>
        /// The host of a family instance (the wall of a window, the face's element of a face
        /// based instance); null for an element that has none.
        /// </summary>
        public static Element GetHost(Element element)
        {
            return (element as FamilyInstance)?.Host;
        }
    }
}

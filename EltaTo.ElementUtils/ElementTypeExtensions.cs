using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ElementTypeExtensions
    {
        /// <summary>
        /// The element's type, looked up in the given document (the element's own when null);
        /// null when it has none.
        /// </summary>
        public static Element GetObjectTypeAsElement(this Element element, Document document)
        {
            var typeId = element.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId)
                return null;
            return (document ?? element.Document)?.GetElement(typeId);
        }
    }
}

using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ElementTypeExtensions
    {
        /// <summary>
        /// The type of the element; a type is its own type. Null when the element has none.
        /// </summary>
        public static ElementType GetElementType(this Element element)
        {
            return element as ElementType ?? element?.Document?.GetElement(element.GetTypeId()) as ElementType;
        }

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

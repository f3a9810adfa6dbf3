using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    public static class ElementDocumentExtensions
    {
        /// <summary>
        /// True when the element belongs to another document than the given project (a linked model).
        /// </summary>
        public static bool IsElementLinked(this Element element, Document projectDocument)
        {
            return element.Document != null && projectDocument != null && !element.Document.Equals(projectDocument);
        }
    }
}

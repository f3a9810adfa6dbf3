using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Elements looked up in a document and in the documents it links.
    /// </summary>
    public static class LinkedDocumentsExtensions
    {
        /// <summary>
        /// The element of the unique id in the document, else in the first loaded link that holds
        /// it; null when none does.
        /// </summary>
        public static Element GetElementFromDocumentOrLinkedDocuments(this Document doc, string uniqueId)
        {
            if (doc == null || string.IsNullOrEmpty(uniqueId))
            {
                return null;
            }
            return doc.GetElement(uniqueId)
                ?? new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                    .Select(link => link.GetLinkDocument()?.GetElement(uniqueId))
                    .FirstOrDefault(e => e != null);
        }
    }
}

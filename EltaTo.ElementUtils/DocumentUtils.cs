using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Changes to a document's elements.
    /// </summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// True when the document is the one the user works in (the application's active one).
        /// </summary>
        public static bool IsActiveUIDocument(UIApplication uiApp, Document document)
        {
            return uiApp?.ActiveUIDocument?.Document != null && uiApp.ActiveUIDocument.Document == document;
        }

        /// <summary>
        /// The link instances placed in the document.
        /// </summary>
        public static IList<Element> GetLinkedDocumentsInstances(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).ToElements();
        }

        /// <summary>
        /// Deletes the elements of the given UniqueIds that the document holds; ids it does not
        /// hold are passed over. Needs an open transaction.
        /// </summary>
        public static void DeleteElements(Document doc, List<string> uniqueIds)
        {
            var ids = uniqueIds
                .Select(doc.GetElement)
                .Where(e => e != null)
                .Select(e => e.Id)
                .ToList();
            if (ids.Any())
            {
                doc.Delete(ids);
            }
        }

        /// <summary>
        /// Deletes the elements of the ids from the document, those it holds still; an empty or
        /// missing list deletes nothing. Needs an open transaction.
        /// </summary>
        public static void DeleteElements(ICollection<ElementId> elementIds, Document doc)
        {
            var ids = elementIds?.Where(id => doc.GetElement(id) != null).ToList();
            if (ids != null && ids.Any())
            {
                doc.Delete(ids);
            }
        }

        /// <summary>
        /// Deletes the elements from the document, those still valid in it; an empty or missing
        /// list deletes nothing. Needs an open transaction.
        /// </summary>
        public static void DeleteElements<T>(this List<T> elements, Document doc) where T : Element
        {
            DeleteElements(elements?.Where(e => e != null && e.IsValidObject).Select(e => e.Id).ToList(), doc);
        }

        /// <summary>
        /// Deletes the element from its document; a missing or already deleted element is passed
        /// over. Needs an open transaction.
        /// </summary>
        public static void DeleteElement(Element element)
        {
            if (element != null && element.IsValidObject)
            {
                element.Document.Delete(element.Id);
            }
        }

        /// <summary>
        /// Deletes the element of the UniqueId when the document holds it. Needs an open
        /// transaction.
        /// </summary>
        public static void DeleteElement(Document doc, string uniqueId)
        {
            if (!string.IsNullOrEmpty(uniqueId))
            {
                DeleteElement(doc.GetElement(uniqueId));
            }
        }

        /// <summary>
        /// Deletes the element from the given document; a missing element or one the document no
        /// longer holds is passed over. Needs an open transaction.
        /// </summary>
        public static void DeleteElement(Document doc, Element element)
        {
            if (element != null && element.IsValidObject && doc.GetElement(element.Id) != null)
            {
                doc.Delete(element.Id);
            }
        }

        /// <summary>
        /// True for the same document, or two documents opened from the same file.
        /// </summary>
        public static bool IsDocumentsEqual(this Document a, Document b)
        {
            return a == b || (a != null && b != null && !string.IsNullOrEmpty(a.PathName) && a.PathName == b.PathName);
        }

        /// <summary>
        /// True when the element's document is the project document itself (not a linked model).
        /// </summary>
        public static bool IsActiveUIDocument(Document projectDocument, Document elementDocument)
        {
            return projectDocument != null && projectDocument.Equals(elementDocument);
        }

        /// <summary>
        /// The document and the documents of its loaded links, each once.
        /// </summary>
        public static List<Document> GetAllDocuments(this Document doc)
        {
            var docs = new List<Document> { doc };
            foreach (var link in new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>())
            {
                var linkDoc = link.GetLinkDocument();
                if (linkDoc != null && !docs.Any(d => IsDocumentsEqual(d, linkDoc)))
                {
                    docs.Add(linkDoc);
                }
            }

            return docs;
        }
    }
}

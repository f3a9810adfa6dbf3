using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// An element of the current document, or of a document linked into it; for a linked one the
    /// link instance that shows it in the current document.
    /// </summary>
    public class ElementOrLinkedElement
    {
        public ElementOrLinkedElement(Element element, Document currentDocument)
        {
            Instance = element;
            CurrentProjectDocument = currentDocument;
            if (element?.Document != null && currentDocument != null && element.Document != currentDocument)
            {
                var link = new FilteredElementCollector(currentDocument)
                    .OfClass(typeof(RevitLinkInstance))
                    .Cast<RevitLinkInstance>()
                    .FirstOrDefault(l => l.GetLinkDocument() == element.Document);
                if (link != null)
                {
                    LinkedInstance = new LinkedInstance(link);
                }
            }
        }

        public Element Instance { get; }

        public LinkedInstance LinkedInstance { get; }

        /// <summary>
        /// The document the element is worked on from: its own, or the one its link is placed in.
        /// </summary>
        public Document CurrentProjectDocument { get; }

        public bool IsLinked()
        {
            return LinkedInstance != null;
        }

        /// <summary>
        /// The loaded links of the document by the path of the linked document (the document id
        /// that elements of linked files are recorded with); the first instance of a file that
        /// is linked more than once.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, RevitLinkInstance> GetRevitLinkedDocuments(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Where(link => link.GetLinkDocument() != null)
                .GroupBy(link => link.GetLinkDocument().PathName)
                .ToDictionary(g => g.Key, g => g.First());
        }
    }
}

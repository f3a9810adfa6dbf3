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
    }
}

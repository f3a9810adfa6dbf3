using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Describes the document an element comes from (the host model or a linked one).
    /// </summary>
    public class DocumentInfo
    {
        /// <summary>
        /// The link instance that places a linked model in the project.
        /// </summary>
        public RevitLinkInstance LinkDocInst { get; set; }

        private Document _doc;

        /// <summary>
        /// The document itself: the one set, else the linked model of the link instance.
        /// </summary>
        public Document Doc
        {
            get => _doc ?? LinkDocInst?.GetLinkDocument();
            set => _doc = value;
        }

        /// <summary>
        /// The linked model the element belongs to, or null for an element of none of them.
        /// </summary>
        public static DocumentInfo GetLinkedDocument(List<DocumentInfo> linkedDocuments, Element element)
        {
            if (linkedDocuments == null || element == null)
            {
                return null;
            }
            return linkedDocuments.FirstOrDefault(info => info?.LinkDocInst?.GetLinkDocument() != null
                                                          && info.LinkDocInst.GetLinkDocument().Equals(element.Document));
        }
    }
}

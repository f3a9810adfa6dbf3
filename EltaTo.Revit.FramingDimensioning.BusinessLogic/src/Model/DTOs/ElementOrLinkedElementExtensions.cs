using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public static class ElementOrLinkedElementExtensions
    {
        /// <summary>
        /// An element of the host document gets no document id; a linked one the path name of its
        /// own document, which is how it is found again.
        /// </summary>
        public static ElementInDocument GetElementAndDocument(this ElementOrLinkedElement element)
        {
            var documentId = element.IsLinked() ? element.Instance.Document.PathName : null;
            return new ElementInDocument(element.Instance.Id.IntOrLong(), documentId);
        }
    }
}

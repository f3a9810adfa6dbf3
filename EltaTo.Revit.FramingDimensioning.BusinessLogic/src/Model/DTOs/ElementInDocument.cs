namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// A measured element as stored with a dimension group: its id and, for an element of a linked
    /// model, the path name of that model's document (empty for the host document).
    /// </summary>
    public class ElementInDocument
    {
        public ElementInDocument()
        {
        }

        public ElementInDocument(long elementId, string documentId)
        {
            ElementId = elementId;
            DocumentId = documentId;
        }

        public long ElementId { get; set; }

        public string DocumentId { get; set; }
    }
}

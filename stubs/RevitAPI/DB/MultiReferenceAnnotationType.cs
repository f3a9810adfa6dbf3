// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MultiReferenceAnnotationType.
namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotationType : ElementType
    {
        public MultiReferenceAnnotationType(Document document)
            : base(document)
        {
        }

        public ElementId TagTypeId { get; set; } = ElementId.InvalidElementId;
    }
}

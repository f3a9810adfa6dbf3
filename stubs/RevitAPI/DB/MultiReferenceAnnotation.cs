// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MultiReferenceAnnotation.
namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotation : Element
    {
        public MultiReferenceAnnotation(Document document)
            : base(document)
        {
        }
    }
}

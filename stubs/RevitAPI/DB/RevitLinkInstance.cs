// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.RevitLinkInstance, a linked model placed in the document.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Instance
    {
        public RevitLinkInstance(Document document)
            : base(document)
        {
        }

        public Document LinkedDocument { get; set; }

        public Document GetLinkDocument() => LinkedDocument;
    }
}

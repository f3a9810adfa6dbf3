// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewFamilyType.
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        public ViewFamilyType(Document document)
            : base(document)
        {
        }

        public ViewFamily ViewFamily { get; set; } = ViewFamily.Invalid;
    }
}

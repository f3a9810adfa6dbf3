// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Material.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public Material(Document document)
            : base(document)
        {
        }
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InsertableObject, a type that can be placed.
namespace Autodesk.Revit.DB
{
    public class InsertableObject : ElementType
    {
        public InsertableObject(Document document)
            : base(document)
        {
        }
    }
}

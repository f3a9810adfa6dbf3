// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationPartType.
namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
        public FabricationPartType(Document document)
            : base(document)
        {
        }
    }
}

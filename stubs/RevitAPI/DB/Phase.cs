// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Phase, a construction phase.
namespace Autodesk.Revit.DB
{
    public class Phase : Element
    {
        public Phase(Document document)
            : base(document)
        {
        }
    }
}

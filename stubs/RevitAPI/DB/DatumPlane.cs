// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DatumPlane, the base of levels and grids.
namespace Autodesk.Revit.DB
{
    public class DatumPlane : Element
    {
        public DatumPlane(Document document)
            : base(document)
        {
        }
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GeometryObject, the base of geometry values.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject : APIObject
    {
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;

        public int Id { get; set; }

    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Face, a bounded face of a solid.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; set; }

        public double Area { get; set; }
    }
}

// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Solid, a body given by its faces.
namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; } = new FaceArray();

        public double Volume { get; set; }
    }
}

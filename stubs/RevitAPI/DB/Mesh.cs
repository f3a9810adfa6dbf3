// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Mesh, a triangulated geometry (kept empty here).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        public IList<XYZ> Vertices { get; } = new List<XYZ>();

        public int NumTriangles => 0;
    }
}

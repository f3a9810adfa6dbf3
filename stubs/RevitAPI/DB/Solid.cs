// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Solid, a body given by its faces and edges. No solid
// modelling is done: a solid keeps the faces, edges and volume it is made with.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        public Solid(IEnumerable<Face> faces, IEnumerable<Edge> edges, double volume)
        {
            FaceList = faces?.ToList() ?? new List<Face>();
            EdgeList = edges?.ToList() ?? FaceList.SelectMany(f => f.Loops.SelectMany(l => l.Select(c => new Edge(c)))).ToList();
            Volume = volume;
        }

        internal List<Face> FaceList { get; }

        internal List<Edge> EdgeList { get; }

        public double Volume { get; }

        public FaceArray Faces
        {
            get
            {
                var faces = new FaceArray();
                foreach (Face face in FaceList)
                    faces.Append(face);
                return faces;
            }
        }

        public EdgeArray Edges
        {
            get
            {
                var edges = new EdgeArray();
                foreach (Edge edge in EdgeList)
                    edges.Append(edge);
                return edges;
            }
        }

        public XYZ ComputeCentroid()
        {
            List<XYZ> points = EdgeList.SelectMany(e => e.Tessellate()).ToList();
            if (points.Count == 0)
                return XYZ.Zero;
            return new XYZ(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));
        }

        public BoundingBoxXYZ GetBoundingBox() => GeometryTransforms.BoxOf(EdgeList.Select(e => (GeometryObject)e.AsCurve()).Where(c => c != null));
    }
}

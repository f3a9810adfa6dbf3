// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Face, a bounded face of a solid. Planar faces compute; other
// faces keep what they are given.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        protected Face(IList<CurveLoop> loops)
        {
            Loops = loops?.ToList() ?? new List<CurveLoop>();
        }

        /// <summary>The boundary loops, the outer one first.</summary>
        internal List<CurveLoop> Loops { get; }

        public Reference Reference { get; set; }

        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;

        public virtual double Area => 0;

        public EdgeArrayArray EdgeLoops
        {
            get
            {
                var loops = new EdgeArrayArray();
                foreach (CurveLoop loop in Loops)
                {
                    var edges = new EdgeArray();
                    foreach (Curve curve in loop)
                        edges.Append(new Edge(curve));
                    loops.Append(edges);
                }

                return loops;
            }
        }

        public IList<CurveLoop> GetEdgesAsCurveLoops() => Loops.Select(CurveLoop.CreateViaCopy).ToList();

        public abstract XYZ Evaluate(UV params1);

        public abstract XYZ ComputeNormal(UV point);

        public virtual IntersectionResult Project(XYZ point) => null;

        public virtual bool IsInside(UV point) => false;

        public virtual BoundingBoxUV GetBoundingBox() => new BoundingBoxUV(0, 0, 0, 0);

        public virtual SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            return SetComparisonResult.Disjoint;
        }

        public FaceIntersectionFaceResult Intersect(Face face) => Intersect(face, out _);

        /// <summary>
        /// This stub always reports NonIntersecting with a null curve, unlike Revit, which computes
        /// where the two faces intersect.
        /// </summary>
        public FaceIntersectionFaceResult Intersect(Face face, out Curve result)
        {
            result = null;
            return FaceIntersectionFaceResult.NonIntersecting;
        }

        /// <summary>
        /// Both overloads return an empty mesh in this stub, unlike Revit, which tessellates the
        /// face into triangles.
        /// </summary>
        public Mesh Triangulate() => new Mesh();

        public Mesh Triangulate(double levelOfDetail) => new Mesh();
    }
}

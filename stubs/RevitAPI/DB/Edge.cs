// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Edge, an edge of a solid face, carried by a curve.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        public Edge(Curve curve)
        {
            _curve = curve;
        }

        public double ApproximateLength => _curve?.Length ?? 0;

        public Reference Reference { get; set; }

        public Curve AsCurve() => _curve?.Clone();

        public XYZ Evaluate(double param) => _curve.Evaluate(param, true);

        public IList<XYZ> Tessellate() => _curve?.Tessellate() ?? new List<XYZ>();
    }
}

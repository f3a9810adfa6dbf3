// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveLoop, a chain of curves, open or closed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : APIObject, IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public CurveLoop()
        {
        }

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve curve in curves)
                loop.Append(curve);
            return loop;
        }

        public static CurveLoop CreateViaCopy(CurveLoop original) => Create(original._curves.Select(c => c.Clone()).ToList());

        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform) =>
            Create(loop._curves.Select(c => c.CreateTransformed(transform)).ToList());

        public void Append(Curve curve)
        {
            if (_curves.Count > 0 && !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1.0e-6))
                throw new Exceptions.ArgumentException("The curve is not contiguous with the loop.");
            _curves.Add(curve);
        }

        public bool IsOpen() => _curves.Count == 0 || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0), 1.0e-6);

        /// <summary>
        /// A loop with no plane (non-planar, fewer than three tessellated points, or a zero normal)
        /// gives null in this stub, unlike Revit, which throws InvalidOperationException.
        /// </summary>
        public Plane GetPlane()
        {
            List<XYZ> points = _curves.SelectMany(c => c.Tessellate()).ToList();
            if (points.Count < 3)
                return null;
            XYZ normal = XYZ.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[i], b = points[(i + 1) % points.Count];
                normal += new XYZ((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y));
            }

            if (normal.IsZeroLength())
                return null;
            Plane plane = Plane.CreateByNormalAndOrigin(normal.Normalize(), points[0]);
            return points.All(p => Math.Abs(plane.SignedDistanceTo(p)) < 1.0e-6) ? plane : null;
        }

        public bool IsCounterclockwise(XYZ normal)
        {
            Plane plane = GetPlane();
            return plane != null && plane.Normal.DotProduct(normal) > 0;
        }

        public void Flip()
        {
            List<Curve> reversed = _curves.Select(c => c.CreateReversed()).Reverse().ToList();
            _curves.Clear();
            _curves.AddRange(reversed);
        }

        public void Transform(Transform transform)
        {
            for (int i = 0; i < _curves.Count; i++)
                _curves[i] = _curves[i].CreateTransformed(transform);
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _curves.GetEnumerator();
    }
}

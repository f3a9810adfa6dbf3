using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    /// <summary>
    /// The area enclosed by a closed loop of curves lying in one plane, whatever that plane is
    /// (arcs are followed through their tessellation). An empty or open-ended profile is closed
    /// from its last point back to its first.
    /// </summary>
    public class PolygonAreaCalculator
    {
        private readonly List<Curve> _profile;

        public PolygonAreaCalculator(List<Curve> profile)
        {
            _profile = profile ?? new List<Curve>();
        }

        public double Calculate()
        {
            var points = _profile.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).ToList();
            if (points.Count < 3)
            {
                return 0;
            }

            // Half the length of the summed cross products of consecutive vertices.
            var sum = XYZ.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                sum += points[i].CrossProduct(points[(i + 1) % points.Count]);
            }
            return sum.GetLength() / 2;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Remembers, from the host's profile before its plates move it, the edges an opening cut
    /// out at a corner of the host: an edge that runs from a side of the profile to an upright
    /// step inside it. Such an edge stays where the cut put it when the top or bottom moves.
    /// </summary>
    public class SideCutOutProfileProtectorFromTopBottomPlateChanges
    {
        private const double Tolerance = 0.0001;

        private readonly List<Curve> _protected = new List<Curve>();

        public SideCutOutProfileProtectorFromTopBottomPlateChanges(List<Curve> profileCurves, Curve leftSide, Curve rightSide, XYZ bottomToTop)
        {
            var sides = new[] { leftSide, rightSide }.Where(x => x != null).ToList();
            var steps = (profileCurves ?? new List<Curve>())
                .Where(x => x is Line line && line.Direction.Normalize().CrossProduct(bottomToTop.Normalize()).GetLength() < 1e-6
                            && !sides.Any(s => s.AreEqualInAnyDirection(x)))
                .ToList();
            foreach (Curve curve in profileCurves ?? new List<Curve>())
            {
                if (steps.Contains(curve) || sides.Any(s => s.AreEqualInAnyDirection(curve)))
                {
                    continue;
                }

                if (sides.Any(s => CurveUtils.AreConnected(s, curve, Tolerance)) && steps.Any(s => CurveUtils.AreConnected(s, curve, Tolerance)))
                {
                    _protected.Add(curve);
                }
            }
        }

        public bool IsCurveProtectedSideCutOutCurve(Curve curve)
        {
            return curve != null && _protected.Any(x => x.AreEqualInAnyDirection(curve));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
    /// <summary>
    /// Curves lengthened at their ends and ordered into a continuous chain.
    /// </summary>
    public static class CurveChainExtensions
    {
        /// <summary>
        /// The curves that join end to end with first, in chain order, each turned to run on from
        /// the one before; first is turned so that the chain runs on from its end. Stops where no
        /// curve joins on.
        /// </summary>
        public static List<Curve> FindContourLoop(this Curve first, List<Curve> curves)
        {
            var rest = curves.Where(c => !ReferenceEquals(c, first)).ToList();
            Curve current = first;
            if (!rest.Any(c => Touches(c, first.GetEndPoint(1))) && rest.Any(c => Touches(c, first.GetEndPoint(0))))
            {
                current = first.CreateReversed();
            }
            var chain = new List<Curve> { current };
            while (true)
            {
                XYZ end = current.GetEndPoint(1);
                Curve next = rest.FirstOrDefault(c => Touches(c, end));
                if (next == null)
                {
                    break;
                }
                rest.Remove(next);
                current = next.GetEndPoint(0).IsAlmostEqualTo(end) ? next : next.CreateReversed();
                chain.Add(current);
            }
            return chain;
        }

        private static bool Touches(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).IsAlmostEqualTo(point) || curve.GetEndPoint(1).IsAlmostEqualTo(point);
        }
    }
}

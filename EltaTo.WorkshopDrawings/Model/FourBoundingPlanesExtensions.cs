using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.WorkshopDrawings.Model
{
    public static class FourBoundingPlanesExtensions
    {
        /// <summary>
        /// The bounds of the points along two directions: the width planes at the points lowest
        /// and highest along leftToRight, the height planes likewise along bottomToTop; each
        /// plane faces along its direction, the first pair member at the low end.
        /// </summary>
        public static FourBoundingPlanes GetFromPointsByDirection(IEnumerable<XYZ> points, XYZ bottomToTop, XYZ leftToRight)
        {
            var list = points.Where(x => x != null).ToList();
            return new FourBoundingPlanes
            {
                Width = GetBounds(list, leftToRight.Normalize()),
                Height = GetBounds(list, bottomToTop.Normalize())
            };
        }

        private static TwoBoundingPlanes GetBounds(List<XYZ> points, XYZ direction)
        {
            var low = points.OrderBy(x => x.DotProduct(direction)).First();
            var high = points.OrderBy(x => x.DotProduct(direction)).Last();
            return new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(direction, low), Plane.CreateByNormalAndOrigin(direction, high));
        }
    }
}

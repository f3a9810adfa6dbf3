/*
 * Turns Revit grids into planes, then orders or filters those planes against framing geometry. A
 * grid curve's direction, the world Z axis and the curve's start point are passed to
 * PlaneUtils.NewPlane to build each plane. GridPlane objects, which hold such a plane and the grid
 * curve, can then be sorted by distance along a line or from a point. They can also be kept only
 * where they cross an element's location curve in plan. Every method catches any exception and
 * returns null, an empty list, or the items gathered before the failure.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using System.Collections.Generic;

using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Grid
{
    public static class GridUtilities
    {
        static public Plane GetGridPlane(Autodesk.Revit.DB.Grid grid)
        {
            Plane gridPlane = null;

            try
            {

                XYZ zAxis = XYZ.BasisZ;

                XYZ gridDirection = GetGridCurveDirection(grid);

                // If the direction lookup fails it returns null, so this method then returns null
                // and builds no plane.
                if (gridDirection is not null)
                {
                    gridPlane = PlaneUtils.NewPlane(gridDirection, zAxis, CurveUtils.GetEndPoint(CurveUtils.GetGridCurve(grid), 0));
                }
            }
            catch { }


            return gridPlane;
        }

        /// <summary>
        /// Builds the plane the same way as the Grid overload, but takes the curve directly.
        /// </summary>
        static public Plane GetGridPlane(Curve gridCurve)
        {
            Plane gridPlane = null;

            try
            {

                XYZ zAxis = XYZ.BasisZ;

                XYZ gridDirection = VectorUtils.GetVectorOfCurve(gridCurve);

                if (gridDirection is not null)
                {
                    gridPlane = PlaneUtils.NewPlane(gridDirection, zAxis, CurveUtils.GetEndPoint(gridCurve, 0));
                }
            }
            catch { }


            return gridPlane;
        }

        static public XYZ GetGridCurveDirection(Autodesk.Revit.DB.Grid grid)
        {
            XYZ GridDirection = null;
            try
            {
                // If reading the curve or its vector throws, the method returns null, because the
                // local is never assigned.
                return VectorUtils.GetVectorOfCurve(CurveUtils.GetGridCurve(grid));
            }
            catch { }

            return GridDirection;
        }

        public static List<GridPlane> SortGridsByVector(List<GridPlane> gridPlanes, Line sortLine)
        {
            var sortedGrids = new List<GridPlane>();

            try
            {
                // Passing false means parameter 0 is read as a raw parameter, not a normalized
                // one, so the reference point is the line's point at raw parameter 0.
                XYZ commonPoint = sortLine.Evaluate(0, false);

                // Planes the line does not cross are dropped, and the rest are ordered by unsigned
                // distance from that point. Crossings at 5, 2 and 8 give the order 2, 5, 8, so
                // planes on opposite sides of the point are mixed together. An exception leaves
                // the result empty rather than partial.
                sortedGrids = gridPlanes
                    .Select(gridPlane => new { gridPlane, intersection = IntersectionUtils.LinePlaneIntersection(gridPlane.GridsPlane, sortLine) })
                    .Where(a => a.intersection != null)
                    .Select(a => new { a.gridPlane, distance = commonPoint.DistanceTo(a.intersection) })
                    .OrderBy(a => a.distance)
                    .Select(a => a.gridPlane)
                    .ToList();
            }
            catch { }


            return sortedGrids;
        }

        public static List<GridPlane> SortGridsByVector(List<GridPlane> gridPlanes, XYZ commonPoint)
        {
            var sortedGrids = new List<GridPlane>();

            try
            {
                // Each plane's distance is measured from the point to its projection on that
                // plane, which is the perpendicular distance, and planes are listed nearest first.
                sortedGrids = gridPlanes
                    .Select(gridPlane => new { gridPlane, intersection = EltaTo.Geometry.ProjectionUtils.PointProjectionOnPlane(gridPlane.GridsPlane, commonPoint) })
                    .Where(a => a.intersection != null)
                    .Select(a => new { a.gridPlane, distance = commonPoint.DistanceTo(a.intersection) })
                    .OrderBy(a => a.distance)
                    .Select(a => a.gridPlane)
                    .ToList();
            }
            catch { }


            return sortedGrids;
        }

        public static List<GridPlane> GetIntersectingGridPlanes(Element directFrameHost, List<GridPlane> gridPlanes)
        {
            List<GridPlane> intersectingGridPlanes = new ();

            try
            {

                Curve LocCurve = LocationUtils.GetLocationCurveLineAsCopy(directFrameHost);

                // Grid endpoints are moved to the Z of the host curve's start, so the test runs in
                // that horizontal plane. For a sloped host, the start point's height is the one
                // used.
                double z = CurveUtils.GetEndPoint(LocCurve, 0).Z;

                foreach (GridPlane gridPlane in gridPlanes)
                {
                    var gridInPlane = LineUtils.NewLineBound(PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(gridPlane.GridCurve, 0), z), PointUtils.GetXYZWithZ(CurveUtils.GetEndPoint(gridPlane.GridCurve, 1), z));

                    // A crossing grid is kept only if it is perpendicular to the host or collinear
                    // with it, so oblique crossings are skipped. An exception partway through
                    // returns the planes added so far.
                    if (IntersectionUtils.IsIntersectingAnyWay(IntersectionUtils.GetCurvesIntersectionSetComparisonResult(LocCurve, gridInPlane)))
                    {
                        if (LineUtils.IsLinesPerpendicular(gridInPlane, LocCurve))
                        {
                            intersectingGridPlanes.Add(gridPlane);
                        }
                        else if (CurveUtils.IsCollinearCurves(gridInPlane, LocCurve))
                        {
                            intersectingGridPlanes.Add(gridPlane);
                        }
                    }
                }
            }
            catch { }



            return intersectingGridPlanes;
        }

        public static List<GridPlane> CollectGridPlanesNearElement(Element element)
        {
            var gridPlanes = new List<GridPlane>();
            try
            {
                // Every grid in the element's document is wrapped, with no distance test. A null
                // element gives an empty list.
                if (element is not null)
                {
                    foreach (var grid in CollectorUtils.GetElements<Autodesk.Revit.DB.Grid>(element.Document))
                    {
                        if (grid is not null)
                        {
                            gridPlanes.Add(new GridPlane(grid));
                        }
                    }
                }
            }
            catch { }


            return gridPlanes;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// A beam is connected when its location line, drawn on without end, meets the other beam's
    /// location line within that beam's length, and the meeting point is at one of its own ends:
    /// the lines meet and the end lies within the other beam's section diagonal of the point. Rafters
    /// drawn to a ridge's axis are found this way even when they run past its faces.
    /// </summary>
    public class ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds : IConnectedParsedBeamsCollector
    {
        private const double Tolerance = 0.01;

        public List<BoundingPlanesParsedBeam> Collect(BoundingPlanesParsedBeam beam, IEnumerable<BoundingPlanesParsedBeam> others)
        {
            double reach = beam.LongEdges[0].GetEndPoint(0).DistanceTo(beam.LC.GetEndPoint(0)) * 2;
            return others.Where(o => o.E.Id != beam.E.Id && IsConnectedAtEnd(beam, o, reach)).ToList();
        }

        private static bool IsConnectedAtEnd(BoundingPlanesParsedBeam beam, BoundingPlanesParsedBeam other, double reach)
        {
            XYZ p = beam.LC.GetEndPoint(0);
            XYZ d = beam.LC.Direction;
            XYZ q = other.LC.GetEndPoint(0);
            XYZ e = other.LC.Direction;
            double b = d.DotProduct(e);
            double denominator = 1 - b * b;
            if (denominator < 1e-9)
            {
                return false;
            }

            XYZ r = p - q;
            double s = (b * e.DotProduct(r) - d.DotProduct(r)) / denominator;
            double t = (e.DotProduct(r) - b * d.DotProduct(r)) / denominator;
            XYZ onBeam = p + d * s;
            XYZ onOther = q + e * t;
            if (onBeam.DistanceTo(onOther) > Tolerance || s < -Tolerance || s > beam.LC.Length + Tolerance)
            {
                return false;
            }

            double toEnd = Math.Min(onOther.DistanceTo(other.LC.GetEndPoint(0)), onOther.DistanceTo(other.LC.GetEndPoint(1)));
            return toEnd <= reach + Tolerance;
        }
    }
}

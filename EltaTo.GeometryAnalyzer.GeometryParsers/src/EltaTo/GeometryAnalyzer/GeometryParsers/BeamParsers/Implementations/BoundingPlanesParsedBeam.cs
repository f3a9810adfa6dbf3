using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// A beam read only as far as its box: its location line, the six planes that bound it and the
    /// four edges that run along it.
    /// </summary>
    public class BoundingPlanesParsedBeam : IParsedElement
    {
        public BoundingPlanesParsedBeam(FamilyInstance e, Line lc, BoundingPlanes bp, List<Line> longEdges)
        {
            E = e;
            LC = lc;
            BP = bp;
            LongEdges = longEdges;
        }

        public FamilyInstance E { get; }

        /// <summary>
        /// The location line, from the beam's start to its end.
        /// </summary>
        public Line LC { get; }

        public BoundingPlanes BP { get; }

        public List<Line> LongEdges { get; }

        /// <summary>
        /// Distance from the beam's start to the point's projection on its location line.
        /// </summary>
        public double DistanceFromStart(XYZ point)
        {
            return (point - LC.GetEndPoint(0)).DotProduct(LC.Direction);
        }
    }
}

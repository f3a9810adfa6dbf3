using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Reads a line-based beam as its box, with no cuts: the section, "b" wide and "h" high, is
    /// centred on the location line. The width runs level and square to the line (for a vertical
    /// member, along its facing), the height square to both.
    /// </summary>
    public class BeamParserOnlyBoundigPlanesProvider
    {
        /// <summary>
        /// Null for a beam without a straight location line or without a section size.
        /// </summary>
        public BoundingPlanesParsedBeam Parse(FamilyInstance beam)
        {
            var line = (beam?.Location as LocationCurve)?.Curve as Line;
            double width = BeamUtils.GetB(beam);
            double height = BeamUtils.GetH(beam);
            if (line == null || !line.IsBound || width <= 0 || height <= 0)
            {
                return null;
            }

            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ d = line.Direction;
            XYZ up = d.CrossProduct(XYZ.BasisZ).IsZeroLength() ? beam.FacingOrientation.CrossProduct(d) : XYZ.BasisZ;
            XYZ w = up.CrossProduct(d).Normalize();
            XYZ h = d.CrossProduct(w).Normalize();
            XYZ halfW = w * (width / 2);
            XYZ halfH = h * (height / 2);

            var bp = new BoundingPlanes
            {
                Left = Plane.CreateByNormalAndOrigin(d.Negate(), start),
                Right = Plane.CreateByNormalAndOrigin(d, end),
                Front = Plane.CreateByNormalAndOrigin(w.Negate(), start - halfW),
                Back = Plane.CreateByNormalAndOrigin(w, start + halfW),
                Bottom = Plane.CreateByNormalAndOrigin(h.Negate(), start - halfH),
                Top = Plane.CreateByNormalAndOrigin(h, start + halfH),
            };

            var edges = new List<Line>();
            foreach (XYZ offset in new[] { halfW + halfH, halfW - halfH, -halfW + halfH, -halfW - halfH })
            {
                edges.Add(Line.CreateBound(start + offset, end + offset));
            }

            return new BoundingPlanesParsedBeam(beam, line, bp, edges);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry.Extensions;
using EltaTo.Geometry.Models;
using EltaTo.GeometryAnalyzer.HostModel;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Finds the beams a roof needs where its top faces meet: along a sloped edge a hip when the
    /// roof folds down over it (convex) and a valley when it folds up (concave); along a level
    /// edge a ridge when convex and a valley otherwise. Left and right are seen looking along the
    /// edge, which runs upward for hips and valleys.
    /// </summary>
    public class RoofAnalyzer
    {
        private const double Tolerance = 1e-6;

        public RoofAnalyzer(HostM hostModel)
        {
            HostModel = hostModel;
        }

        public HostM HostModel { get; }

        public List<RoofBeamM> RoofEdgeBeams { get; private set; } = new List<RoofBeamM>();

        /// <summary>
        /// What the user picked that this roof was read from (the picked roofs or faces).
        /// </summary>
        public List<object> SelectedHostInUiWhichLeadedToFormingThisObject { get; set; }

        /// <summary>
        /// The beams on the edges of the picked face that it shares with other top faces.
        /// </summary>
        public void AnalyzeSelectedFaceForBeamTypes()
        {
            var selected = HostModel.SelectedFace;
            RoofEdgeBeams = selected == null
                ? new List<RoofBeamM>()
                : HostModel.TopFaces.Where(x => x.Guid != selected.Guid)
                    .Select(x => GetBeam(selected, x)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The beams on every edge shared by two top faces of the roof.
        /// </summary>
        public void AnalyzeLayerFacesForBeamTypes()
        {
            var faces = HostModel.TopFaces;
            var beams = new List<RoofBeamM>();
            for (int i = 0; i < faces.Count; i++)
            {
                for (int j = i + 1; j < faces.Count; j++)
                {
                    var beam = GetBeam(faces[i], faces[j]);
                    if (beam != null)
                    {
                        beams.Add(beam);
                    }
                }
            }

            RoofEdgeBeams = beams;
        }

        /// <summary>
        /// Writes the roof slope at the beam to the member's "#Slope_Angle".
        /// </summary>
        public void ApplyBeamParameters(RoofBeamM beam, FamilyInstance beamInstance)
        {
            beamInstance.SetParameterValue("#Slope_Angle", beam.GetRoofSlope());
        }

        private RoofBeamM GetBeam(HostFaceM a, HostFaceM b)
        {
            var edge = FaceInfo.GetConnectionEdge(a.FaceI, b.FaceI);
            if (!(edge?.AsCurve() is Line line))
            {
                return null;
            }

            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            if (end.Z < start.Z)
            {
                (start, end) = (end, start);
            }

            XYZ direction = (end - start).Normalize();
            XYZ middle = (start + end) / 2;
            XYZ normalA = a.FaceI.N.Normalize();
            XYZ normalB = b.FaceI.N.Normalize();
            if (normalA.CrossProduct(normalB).GetLength() < Tolerance)
            {
                return null;
            }

            XYZ intoA = Across(a.FaceI.F.GetFaceCenter(null) - middle, direction);
            bool convex = intoA.DotProduct(normalB) < 0;
            bool level = Math.Abs(direction.Z) < Tolerance;
            RoofBeamType type = level
                ? (convex ? RoofBeamType.Ridge : RoofBeamType.Valley)
                : (convex ? RoofBeamType.Hip : RoofBeamType.Valley);

            XYZ left = XYZ.BasisZ.CrossProduct(direction);
            if (left.GetLength() < Tolerance)
            {
                left = normalA;
            }

            bool aOnLeft = intoA.DotProduct(left) > 0;
            var beamLine = Line.CreateBound(start, end);
            return new RoofBeamM(type, beamLine, HostModel.TLinked, aOnLeft ? a : b, aOnLeft ? b : a)
            {
                ConnectionType = HasWholeEdge(a, beamLine) && HasWholeEdge(b, beamLine)
                    ? CurvesConnectionType.equal
                    : CurvesConnectionType.touches
            };
        }

        private static bool HasWholeEdge(HostFaceM face, Line line) =>
            face.FaceI.EdgesAll.Any(e => EltaTo.Geometry.CurveUtils.AreEqualInAnyDirection(e.AsCurve(), line));

        private static XYZ Across(XYZ vector, XYZ direction) => vector - direction * vector.DotProduct(direction);
    }
}

using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    /// <summary>
    /// Provider used for correctiong From and To beams for girder. 
    /// </summary>
    public class FromToBeamCorectionProvider : IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams>
    {
        /// <summary>
        /// The document h
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Initializes a new instance of the <see cref="FromToBeamCorectionProvider" /> class.
        /// </summary>
        /// <param name="docH">The document h.</param>
        public FromToBeamCorectionProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Provides correct girder side items. <see cref="IValueProvider{Tuple{GirderSideBeams, PlaneDatum}, GirderSideBeams}.Provide(Tuple{GirderSideBeams, PlaneDatum})" />
        /// </summary>
        /// <param name="girderInsertionData">The girder insertion data.</param>
        /// <returns>
        ///   <see cref="IValueProvider{Tuple{GirderSideBeams, PlaneDatum}, GirderSideBeams}.Provide(Tuple{GirderSideBeams, PlaneDatum})" />
        /// </returns>
        public GirderSideBeams Provide(Tuple<GirderSideBeams, PlaneDatum> girderInsertionData)
        {
            // Any exception in the geometry steps below is swallowed, and the method then returns
            // null. Callers must treat null as "order could not be decided", not as "no beams".
            try
            {
                /*
                 * Information
                 * 
                 * Date: 24/10/2023
                 * Description: Right Triangle corection. Method was not able to correctly identifie which side beam is ToBeam and which side beam is FromBeam when Triangle has 90 degreeis angle.
                 * Solution: Majke one of side beam lines infinity and find angle between each side beam and passive datum line. That gives us direct information which side beam is From and which To Beam. 
                 * 
                 * Ussage: 
                 * 1.1 Provide: Provider provides data which is confiremd to be correct not to cause calculations error due to FromBeam and ToBeam switch. It is required only to correct girders which have of their brach beams under 90 degree angle.
                 */

                Plane pl = girderInsertionData.Item2.P;  //Passive Datum plane.

                GirderSideBeam fromBeam = girderInsertionData.Item1.FromBeam;
                GirderSideBeam toBeam = girderInsertionData.Item1.ToBeam;

                // The copies are cloned before MakeUnbound because making a curve unbound changes
                // that curve. Without the clone, the LC curves of the caller's side beams would be
                // altered.
                Curve lcFrom = fromBeam.LC.Clone(); // Beam curve as copy, copy is used do not corrupt original data.
                Curve lcTo = toBeam.LC.Clone(); // Beam curve as copy, copy is used do not corrupt original data.

                // Both lines are unbound so that each can reach the far-below plane built next,
                // however short the beam is.
                lcFrom.MakeUnbound();
                lcTo.MakeUnbound();

                XYZ vl = pl.Origin; //Passive Datum vertex is located on Girder side web.


                // The plane is horizontal and sits far below any modelled beam. Since both side
                // beams slope, their unbound lines are expected to cross it at two distinct
                // points, p1 and p2.
                Plane pll = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, -10000)); // Creates ground level plane.
                XYZ p1 = IntersectionUtils.CurvePlaneIntersection(lcFrom, pll, true); // Gets point of Curve and Plane intersection.
                XYZ p2 = IntersectionUtils.CurvePlaneIntersection(lcTo, pll, true); // Gets point of Curve and Plane intersection.

                // The line runs from the datum vertex's foot on the line p1–p2 up to the vertex,
                // the datum's bottom-to-top direction. Both angles are measured from this single
                // direction, so the two values compare on one common scale. This also holds when
                // the beams meet at 90 degrees.
                Line girderRoofSidePlane = LineUtils.NewLineBound(ProjectionUtils.GetPointProjected(LineUtils.NewLineBound(p1, p2), vl), vl); // Project passive datum vertex point onto ground level line , register bound line from projected point on ground level to passive datum point. Line is used to get common angle direction (right).

                XYZ fromPoint = ProjectionUtils.GetPointProjected(lcFrom, vl); // Gets the projected point on FromBeam.
                XYZ toPoint = ProjectionUtils.GetPointProjected(lcTo, vl); // Gets the projected point on ToBeam.

                // Each vector points from the datum vertex to the nearest point on one beam's
                // unbound line.
                XYZ refFromPointVector = VectorUtils.GetVector(vl, fromPoint); // Gets FromBeam refference point resulting vector. 
                XYZ refToPointVector = VectorUtils.GetVector(vl, toPoint); // Gets ToBeam refference point resulting vector.

                // Both angles are taken about the passive datum plane normal with the same flags.
                // Only their relative size matters for the decision below.
                double angleFrom = AngleUtils.GetAngleOnPlane(girderRoofSidePlane.Direction, refFromPointVector, pl.Normal, false, false, false);  // Gets FromBeam angle in radians between vectors.
                double angleTo = AngleUtils.GetAngleOnPlane(girderRoofSidePlane.Direction, refToPointVector, pl.Normal, false, false, false); // Gets ToBeam angle in radians between vectors.

                // The beam with the smaller angle becomes FromBeam. When the angles are equal, the
                // input order is kept.
                if (angleFrom > angleTo)  //If statement checks if FromBeam angle is higher then ToBeam angle
                {
                    GirderSideBeam temp = fromBeam;
                    fromBeam = toBeam;
                    toBeam = temp;
                }

                // A new GirderSideBeams is returned, so the input tuple's object is left
                // unchanged.
                return new GirderSideBeams
                {
                    FromBeam = fromBeam,
                    ToBeam = toBeam
                };

            }
            catch
            {
                //ignore
            }


            return null;
        }
    }
}

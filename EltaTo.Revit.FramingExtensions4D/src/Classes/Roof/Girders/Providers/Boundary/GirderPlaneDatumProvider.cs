using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using System;
using System.Windows.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary
{
    /// <summary>
    /// Derives the common sloped plane shared by two side beams, plus its frame vectors and slope
    /// angle.
    /// </summary>
    public class GirderPlaneDatumProvider : IValueProvider<GirderSideBeams, PlaneDatum>
    {
        DocumentContainer _docH;
        public GirderPlaneDatumProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns null when the plane check fails; the user then sees a warning first. An
        /// exception also gives null, with no warning.
        /// </summary>
        public PlaneDatum? Provide(GirderSideBeams girderInsertionData)
        {
            try
            {
                Curve c1 = girderInsertionData.FromBeam.LC;
                Curve c2 = girderInsertionData.ToBeam.LC;

                XYZ p1 = CurveUtils.GetMiddlePointOfCurve(c1);

                //set park point at snap point always pointing to one side of ridge to ease calculations
                Curve boundary = c2.Clone();
                // Unbounding lets the midpoint of the first beam project onto the second beam's
                // line even beyond its ends.
                boundary.MakeUnbound();
                XYZ p2 = ProjectionUtils.GetPointProjected(boundary, p1);

                // The origin lies halfway between the two beams. For example, midpoints at x=0 and
                // x=4 give an origin at x=2.
                XYZ pOrigin = PointUtils.GetMiddlePoint(p1, p2);

                //project on vertical plane, both beam midpoints
                //cooordinates of plane not relevant...
                Plane pVert = PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, -10000));
                XYZ pt1 = IntersectionUtils.CurvePlaneIntersection(c1, pVert, true);
                XYZ pt2 = IntersectionUtils.CurvePlaneIntersection(c2, pVert, true);

                //compute a new vertical plane on which projects be midpoint of both beamns
                Curve lPlane = LineUtils.NewLineBound(pt1, pt2);
                lPlane.MakeUnbound();
                // lOrtho runs from the foot of the perpendicular on the line joining the two
                // crossings up to the origin. That gives the bottom-to-top direction within the
                // plane.
                Line lOrtho = LineUtils.NewLineBound(ProjectionUtils.GetPointProjectedPerpendicular(lPlane, pOrigin), pOrigin);

                //compute cross vectors
                XYZ leftToRight = VectorUtils.GetCrossProduct(lOrtho.Direction, XYZ.BasisZ).Normalize();      
                XYZ normal = VectorUtils.GetCrossProduct(leftToRight, lOrtho.Direction).Normalize();

                // Keeps the normal pointing upward, so "left" is judged consistently.
                if (normal.Z < 0) normal = normal.Negate();
                //ensures left to right is pointing to left according to girder orientation
                if (AngleUtils.GetAngleOnPlane(leftToRight, lOrtho.Direction, normal) > Math.PI / 2) leftToRight = leftToRight.Negate();
                
                Plane pGrider = PlaneUtils.NewPlane(normal, pOrigin);

                // Accepts the plane if it matches either beam's own slope plane, or if both
                // centerlines lie in it within 0.0001.
                if (AnyBeamPlaneIsSame(pGrider, c1, c2) || AreOnePlane(pGrider, c1, c2))
                {
                    FrameVectorBase fvBase = new FrameVectorBase()
                    {
                        Normal = normal,
                        BottomToTop = lOrtho.Direction,
                        LeftToRight = leftToRight,
                    };
                    // Slope is the angle between BottomToTop and its horizontal projection,
                    // measured about LeftToRight.
                    double slopeAngle = AngleUtils.GetAngleOnPlane(VectorUtils.GetVectorOnPlane(fvBase.BottomToTop, PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero)), fvBase.BottomToTop, fvBase.LeftToRight);

                    PlaneDatum pd = new PlaneDatum()
                    {
                        P = pGrider,
                        FV = fvBase,
                        SlopeAngle = slopeAngle
                    };

                    return pd;
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageCannotComputeCommonPlane"), MessageBoxIcon.Warning, true);
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// determine that a plane is common at both beam centerline
        /// </summary>
        /// <param name="girderPlane"></param>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        bool AreOnePlane(Plane girderPlane, Curve c1, Curve c2)
        {
            // A curve lies on the plane when projecting it changes nothing, in either direction,
            // within 0.0001.
            return c1.AreEqualInAnyDirection(ProjectionUtils.CurveProjectionOnPlane(c1, girderPlane), 0.0001) && c2.AreEqualInAnyDirection(ProjectionUtils.CurveProjectionOnPlane(c2, girderPlane), 0.0001);
        }

        /// <summary>
        /// girder plane must be at beams plane
        /// </summary>
        /// <param name="girderPlane"></param>
        /// <param name="c1"></param>
        /// <param name="c2"></param>
        /// <returns></returns>
        public bool AnyBeamPlaneIsSame(Plane girderPlane, Curve c1, Curve c2)
        {
            // GetBeamCurvePlane returns null on failure; reading Normal would then throw, and
            // Provide's catch turns that into null.
            Plane cp1 = GetBeamCurvePlane(c1);
            Plane cp2 = GetBeamCurvePlane(c2);

            return VectorUtils.IsVectorsEqual(cp1.Normal, girderPlane.Normal) || VectorUtils.IsVectorsEqual(cp2.Normal, girderPlane.Normal);
        }

        /// <summary>
        /// compute flat curve plane (call it a case of girder or inverted)
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public Plane? GetBeamCurvePlane(Curve c)
        {
            try
            {
                XYZ v = VectorUtils.GetVectorOfCurve(c);
                // Flipping to an upward direction makes the normal independent of how the beam was
                // drawn.
                if (v.Z < 0) v = v.Negate();
                return PlaneUtils.NewPlane(VectorUtils.GetCrossProduct(VectorUtils.GetCrossProduct(v, XYZ.BasisZ).Normalize(), v).Normalize(), CurveUtils.GetMiddlePointOfCurve(c));
            }
            catch
            {

            }
            return null;
        }
    }
}

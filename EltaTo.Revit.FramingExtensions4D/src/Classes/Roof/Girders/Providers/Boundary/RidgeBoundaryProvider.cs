/*
 * Derives a RidgeBoundary from the two side beam curves and the girder's plane datum. The
 * endpoints of both curves are sorted by height, and the highest and lowest set the top and
 * bottom. The boundary line runs unbound through the top point along LeftToRight. The start and
 * end planes face along that direction turned a quarter turn about Z. Any exception yields null.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Autodesk.Revit.DB.Structure;
using EltaTo.ElementExtentions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary
{
    public class RidgeBoundaryProvider : IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary>
    {
        DocumentContainer _docH;
        public RidgeBoundaryProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// compute ridge line boundary
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public RidgeBoundary? Provide(Tuple<GirderSideBeams, PlaneDatum> item)
        {
            try
            {
                GirderSideBeams girderInsertionData = item.Item1;
                PlaneDatum planeDatum = item.Item2;

                // Sorted along BasisZ, so the last point is the highest; e.g. endpoint heights 3,
                // 7, 5 and 9 give top 9, bottom 3 and MaxVerticalDistFromTop 6.
                List<XYZ> pts = PointUtils.SortPointsInDirection(CurveUtils.GetPointsOfCurves(new List<Curve>() { girderInsertionData.FromBeam.LC, girderInsertionData.ToBeam.LC }, false, false, false, false), XYZ.BasisZ);
                XYZ topPointRidge = pts.LastOrDefault();
                XYZ bottomPointRidge = pts.FirstOrDefault();

                Curve boundary = LineUtils.NewLineUnbound(topPointRidge, planeDatum.FV.LeftToRight);
                XYZ boundaryEndPointDirection = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, topPointRidge).OfVector(planeDatum.FV.LeftToRight);

                RidgeBoundary rb = new RidgeBoundary()
                {
                    L = boundary,
                    StartPlane = PlaneUtils.NewPlane(boundaryEndPointDirection.Negate(), bottomPointRidge),
                    EndPlane = PlaneUtils.NewPlane(boundaryEndPointDirection, topPointRidge),
                    BottomPlane = PlaneUtils.NewPlane(XYZ.BasisZ.Negate(), bottomPointRidge),
                    TopPlane = PlaneUtils.NewPlane(XYZ.BasisZ, topPointRidge),
                    Elevation = topPointRidge.Z,
                    MaxVerticalDistFromTop = topPointRidge.Z - bottomPointRidge.Z,
                };

                // The start and end normals are opposite, so the planes are parallel and this is
                // the distance from the bottom point to the end plane, measured along their
                // horizontal normal.
                rb.MaxHorizontalDistFromEnd = rb.StartPlane.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(rb.EndPlane, rb.StartPlane.Origin));

                return rb;

            }
            catch
            {

            }
            return null;
        }
    }
}

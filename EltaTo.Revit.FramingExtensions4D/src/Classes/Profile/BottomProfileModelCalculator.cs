using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Builds the bottom profile model that the bottom plates are laid on from the bottom edges of a
    /// host's profile: one segment per edge, on the frame's plane and running left to right, split
    /// into the segments left and right of the center point, with a node between each two
    /// segments that meet.
    /// </summary>
    public class BottomProfileModelCalculator
    {
        private const double Tolerance = 1e-6;
        private readonly FrameDatumPlane _datumPlane;
        private readonly XYZ _center;
        private readonly TotalFrame _frame;
        private readonly double _layerWidth;
        private readonly ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo _slopedFaceInfo;

        public BottomProfileModelCalculator(FrameDatumPlane datumPlane, XYZ center, CompoundStructureLayerInfo layer, TotalFrame frame,
            FramingHost frameHost, double layerWidth, ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo slopedFaceInfo)
        {
            _datumPlane = datumPlane;
            _center = center;
            _frame = frame;
            _layerWidth = layerWidth;
            _slopedFaceInfo = slopedFaceInfo;
        }

        /// <summary>
        /// The bottom model of the profile.
        /// </summary>
        /// <param name="profile">The host's profile on the frame's plane.</param>
        /// <param name="center">Splits the segments into left and right; the calculator's center when
        /// null, the middle of the bottom edges when both are null.</param>
        /// <param name="useUnCutCurves">Takes the bottom edges as they run before openings cut them.</param>
        /// <param name="curveFilter">Keeps only the edges it accepts; all edges when null.</param>
        /// <param name="transform">Moves the edges before the segments are made; none when null.</param>
        /// <param name="withoutNodes">Leaves the nodes between the segments out.</param>
        /// <param name="placeUncutSegments">Marks the segments as the ones the uncut plates are laid on.</param>
        public BottomProfileModel GetBottomProfileModel(ProfileCurveModel profile, XYZ center, bool useUnCutCurves,
            Func<Curve, bool> curveFilter, Transform transform, bool withoutNodes, bool placeUncutSegments)
        {
            BottomProfileModel model = new BottomProfileModel();
            List<Curve> curves = (useUnCutCurves ? profile?.BottomCurvesUnCut : profile?.BottomCurves) ?? new List<Curve>();
            XYZ leftToRight = _datumPlane.LeftToRight;
            List<Curve> onPlane = curves
                .Where(x => x != null && (curveFilter == null || curveFilter(x)))
                .Select(x => transform == null ? x : x.CreateTransformed(transform))
                .Select(x => ToLeftToRight(_datumPlane.PushCurveOnPlane(x), leftToRight))
                .Where(x => x.ApproximateLength > Tolerance)
                .OrderBy(x => x.GetEndPoint(0).DotProduct(leftToRight))
                .ToList();
            if (!onPlane.Any())
            {
                return model;
            }

            XYZ splitPoint = center ?? _center ?? (onPlane.First().GetEndPoint(0) + onPlane.Last().GetEndPoint(1)) / 2;
            double split = splitPoint.DotProduct(leftToRight);
            List<BottomProfileSegment> all = new List<BottomProfileSegment>();
            foreach (Curve curve in onPlane)
            {
                bool isLeft = ((curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2).DotProduct(leftToRight) < split;
                BottomProfileSegment segment = CreateSegment(curve, isLeft ? FrameSide.Left : FrameSide.Right, leftToRight);
                segment.PlaceUncutSegment = placeUncutSegments;
                all.Add(segment);
            }

            // The left group runs from the left end toward the center, the right group from the
            // right end toward the center.
            model.LeftSegmentGroup.Segments.AddRange(all.Where(x => x.Side == FrameSide.Left));
            model.RightSegmentGroup.Segments.AddRange(all.Where(x => x.Side == FrameSide.Right).Reverse());
            for (int i = 0; i < model.LeftSegmentGroup.Segments.Count; i++)
            {
                model.LeftSegmentGroup.Segments[i].Number = i + 1;
            }

            for (int i = 0; i < model.RightSegmentGroup.Segments.Count; i++)
            {
                model.RightSegmentGroup.Segments[i].Number = i + 1;
            }

            all.First().IsEndLeft = true;
            all.Last().IsEndRight = true;
            if (!withoutNodes)
            {
                for (int i = 0; i < all.Count - 1; i++)
                {
                    if (all[i].ProfileCurve.GetEndPoint().DistanceTo(all[i + 1].ProfileCurve.GetStartPoint()) > Tolerance)
                    {
                        continue;
                    }

                    BottomProfileNode node = new BottomProfileNode { LeftSegmentUID = all[i].UID, RightSegmentUID = all[i + 1].UID };
                    all[i].RightNodeUID = node.UID;
                    all[i + 1].LeftNodeUID = node.UID;
                    model.ProfileNodes.Add(node);
                }
            }

            return model;
        }

        private BottomProfileSegment CreateSegment(Curve curve, FrameSide side, XYZ leftToRight)
        {
            BottomProfileSegment segment = new BottomProfileSegment();
            segment.ProfileCurve.SetCurve(curve);
            segment.Side = side;
            segment.Length = curve.ApproximateLength;
            XYZ vector = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            segment.Pitch = Math.Asin(Math.Max(-1, Math.Min(1, vector.DotProduct(_datumPlane.BottomToTop))));
            segment.PitchOnZPlane = Math.Asin(Math.Max(-1, Math.Min(1, vector.Z)));
            segment.StartEndAngle = vector.AngleTo(leftToRight);
            PlanarFace face = GetSlopedFace(curve);
            if (face != null)
            {
                segment.CurveFacePlane = new EndLengthen(face.FaceNormal, face.Origin);
            }

            return segment;
        }

        /// <summary>
        /// The sloped face of the host that the bottom edge lies on: the face of the bottom edge
        /// whose ends match, or whose plane runs within half the layer's width of the edge.
        /// </summary>
        private PlanarFace GetSlopedFace(Curve curve)
        {
            if (_slopedFaceInfo?.BottomEdges == null)
            {
                return null;
            }

            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            foreach (KeyValuePair<Curve, PlanarFace> edge in _slopedFaceInfo.BottomEdges.Where(x => x.Key != null && x.Value != null))
            {
                XYZ edgeStart = _datumPlane.PushPointsOnPlane(edge.Key.GetEndPoint(0));
                XYZ edgeEnd = _datumPlane.PushPointsOnPlane(edge.Key.GetEndPoint(1));
                bool sameEnds = (edgeStart.DistanceTo(start) < Tolerance && edgeEnd.DistanceTo(end) < Tolerance)
                    || (edgeStart.DistanceTo(end) < Tolerance && edgeEnd.DistanceTo(start) < Tolerance);
                double maxDistance = Math.Max(_layerWidth / 2, Tolerance);
                bool onFace = Math.Abs((start - edge.Value.Origin).DotProduct(edge.Value.FaceNormal)) <= maxDistance
                    && Math.Abs((end - edge.Value.Origin).DotProduct(edge.Value.FaceNormal)) <= maxDistance;
                if (sameEnds || onFace)
                {
                    return edge.Value;
                }
            }

            return null;
        }

        private static Curve ToLeftToRight(Curve curve, XYZ leftToRight)
        {
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).DotProduct(leftToRight) < 0 ? curve.CreateReversed() : curve;
        }
    }
}

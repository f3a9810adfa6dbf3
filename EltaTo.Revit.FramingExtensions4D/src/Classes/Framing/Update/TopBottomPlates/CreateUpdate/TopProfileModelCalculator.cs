using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Works out the top profile a frame's top plates are laid on, from the top edges of its
    /// host's profile in the framed layer (whose layer and width the profile already holds).
    /// </summary>
    public class TopProfileModelCalculator
    {
        private readonly FrameDatumPlane _datumPlane;

        private readonly XYZ _center;

        private readonly TotalFrame _frame;

        private readonly ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo _slopedFaces;

        public TopProfileModelCalculator(FrameDatumPlane datumPlane, XYZ center, CompoundStructureLayerInfo layer, TotalFrame frame, FramingHost frameHost,
            double layerWidth, ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo slopedFaces)
        {
            _datumPlane = datumPlane;
            _center = center;
            _frame = frame;
            _slopedFaces = slopedFaces;
        }

        /// <summary>
        /// The length and pitch data of the ends (for ridges) is worked out only for a frame
        /// whose configuration places ridges.
        /// </summary>
        public static bool IsDlrCalculationDisabled(TotalFrame frame)
        {
            return frame.GetDefaultFrameInfo()?.RidgeSettings?.IsAnyRidges() != true;
        }

        /// <summary>
        /// The top edges of the profile (its uncut ones when asked), pushed onto the frame's
        /// plane, as segments from left to right: those whose middle lies left of the centre in
        /// the left group, the others in the right group, each with its length, pitch and the
        /// host's face it lies under where the host slopes there. A node joins each two
        /// neighbouring segments; where the pitch changes there, a stud stands under it.
        /// </summary>
        public TopProfileModel GetTopProfileModel(ProfileCurveModel profile, XYZ center, bool unCut)
        {
            var model = new TopProfileModel();
            FrameVectors fv = _frame.CommonWallFrameInfo.FrameV;
            XYZ middle = center ?? _center;
            var curves = ((unCut ? profile?.TopCurvesUnCut : profile?.TopCurves) ?? new List<Curve>())
                .Select(x => _datumPlane?.PushCurveOnPlane(x) ?? x)
                .OrderBy(x => x.Evaluate(0.5, true).DotProduct(fv.LeftToRight)).ToList();
            var segments = new List<TopProfileSegment>();
            for (int i = 0; i < curves.Count; i++)
            {
                Curve curve = curves[i];
                if (curve.GetEndPoint(1).DotProduct(fv.LeftToRight) < curve.GetEndPoint(0).DotProduct(fv.LeftToRight))
                {
                    curve = curve.CreateReversed();
                }

                bool left = middle != null && (curve.Evaluate(0.5, true) - middle).DotProduct(fv.LeftToRight) < 0;
                var segment = new TopProfileSegment
                {
                    Number = i,
                    Side = left ? FrameSide.Left : FrameSide.Right,
                    ProfileCurve = new ProfileCurve(),
                    Length = curve.Length,
                    Pitch = BeamCreator.GetAnglePerpendicularyWithGround(fv, curve.GetEndPoint(1) - curve.GetEndPoint(0), true),
                    CurveFacePlane = GetSlopedFace(curve)
                };
                segment.ProfileCurve.SetCurve(curve);
                segments.Add(segment);
                (left ? model.LeftSegmentGroup.Segments : model.RightSegmentGroup.Segments).Add(segment);
            }

            for (int i = 0; i + 1 < segments.Count; i++)
            {
                var node = new TopProfileNode
                {
                    LeftSegmentUID = segments[i].UID,
                    RightSegmentUID = segments[i + 1].UID,
                    NeedsVerticalStud = System.Math.Abs(segments[i].Pitch - segments[i + 1].Pitch) > 1e-6
                };
                segments[i].RightNodeUID = node.UID;
                segments[i + 1].LeftNodeUID = node.UID;
                model.ProfileNodes.Add(node);
            }

            return model;
        }

        private EndLengthen GetSlopedFace(Curve curve)
        {
            PlanarFace face = (_slopedFaces?.TopEdges ?? new List<KeyValuePair<Curve, PlanarFace>>())
                .FirstOrDefault(x => x.Key != null && x.Key.AreEqualInAnyDirection(curve, 1e-4)).Value;
            return face == null ? null : new EndLengthen(Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin));
        }
    }
}

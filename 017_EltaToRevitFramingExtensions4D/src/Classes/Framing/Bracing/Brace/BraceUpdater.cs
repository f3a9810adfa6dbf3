using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// Joins a brace to the members it was picked on: the segments its ends meet, its side in the
    /// depth of the frame, the slopes of its end cuts and its length; and lays the braces of a
    /// frame again between those members after the frame was updated.
    /// </summary>
    public class BraceUpdater
    {
        private readonly WallFramingManager _frameManager;

        public BraceUpdater(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Each brace is laid again where the members of its two picks now cross, with the brace
        /// offsets of its settings. A brace whose members are gone, or that now crosses an opening
        /// where the tool settings forbid it, is removed with its beam.
        /// </summary>
        public void UpdateBracing(TotalFrame frame, List<OrientedXYZBox> openingBoxes)
        {
            var doc = _frameManager.FrameHost.Document;
            var fv = frame.CommonWallFrameInfo.FrameV;
            foreach (var brace in frame.BracingManager.Braces.ToList())
            {
                var beam = brace.GetAllBeams(doc).FirstOrDefault();
                var start = GetCrossingPoint(brace.StartInfo, doc, frame);
                var end = GetCrossingPoint(brace.EndInfo, doc, frame);
                if (beam == null || start == null || end == null || start.IsAlmostEqualTo(end))
                {
                    RemoveBrace(frame, brace, doc);
                    continue;
                }

                brace.StartInfo.GetCornerBeams(doc, out var startV, out var startH);
                brace.EndInfo.GetCornerBeams(doc, out var endV, out var endH);
                var picked = VectorUtils.GetVector(start, end);
                BracingManager.ApplyBraceOffsets(frame, picked, VectorUtils.PickVector(fv.LeftToRight, picked), brace.StartInfo, brace.EndInfo,
                    ref start, ref end, startV, startH, endV, endH, brace.BracingSettings, brace.BraceDrawDirectionIsFromTopToBottom);

                var line = Line.CreateBound(start, end);
                if (!frame.CommonWallFrameInfo.ToolsSettings.AllowBraceAnOpeningIntersection
                    && openingBoxes != null && openingBoxes.Any(x => x.IsIntersecting(line, true)))
                {
                    RemoveBrace(frame, brace, doc);
                    continue;
                }

                beam.SetLocationCurveCurve(line);
                brace.ProfileCurve.SetCurve(line);
                SetBraceStartEndData(brace, beam, startH, startV, endH, endV, frame);
                UpdateBraceParameters(beam, brace, frame, fv);
            }
        }

        /// <summary>
        /// The brace's bottom joins the segment of the horizontal member at its start (else of the
        /// vertical one there), its top the segment of the horizontal member at its end.
        /// </summary>
        public static void SetBraceStartEndData(DiagonalFrameSegment brace, FamilyInstance braceBeam,
            FamilyInstance startHorizontal, FamilyInstance startVertical,
            FamilyInstance endHorizontal, FamilyInstance endVertical, TotalFrame frame)
        {
            brace.BottomUID = GetSegmentUid(frame, startHorizontal) ?? GetSegmentUid(frame, startVertical) ?? brace.BottomUID;
            brace.TopUID = GetSegmentUid(frame, endHorizontal) ?? GetSegmentUid(frame, endVertical) ?? brace.TopUID;
            VerticalFrameSegment.SetSideParameterToBeam(braceBeam, brace.Side);
        }

        /// <summary>
        /// Sets the insert side of the brace by its position and its lean, and moves it across the
        /// frame's depth to the side of the member it starts on: by half the difference of their
        /// depths, none when centred.
        /// </summary>
        public static void SetLeftRightAndSideOffsetAndRotate(FamilyInstance braceBeam, DiagonalFrameSegment brace, TotalFrame frame,
            FamilySymbol startSymbol, BracingInfo braceSettings)
        {
            var fv = frame.CommonWallFrameInfo.FrameV;
            var braceDirection = ProjectionUtils.VectorProjectionOnPlane(braceBeam.GetVectorOfElementLocationCurve(), fv.Normal);
            BraceUtils.SetBraceInsertLeftRight(braceBeam, brace.BracingPossition, braceDirection, fv.LeftToRight);

            double sideOffset = 0;
            if (brace.BracingPossition == BraceAddPossiton.ToExternalSide || brace.BracingPossition == BraceAddPossiton.ToInternalSide)
            {
                sideOffset = Math.Max(0, (BeamUtils.GetH(startSymbol) - BeamUtils.GetH(braceBeam)) / 2.0);
            }

            braceBeam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, sideOffset);
        }

        /// <summary>
        /// A brace with an end picked on a horizontal member (a top or bottom plate) cuts the
        /// plates when its settings ask for it.
        /// </summary>
        public static void FindLeftRightPlatesForBrace(TotalFrame frame, DiagonalFrameSegment brace, Document doc)
        {
            bool endsOnPlate = brace.StartInfo?.PickedSegmentType == BracePickedType.Horizontal
                               || brace.EndInfo?.PickedSegmentType == BracePickedType.Horizontal;
            bool cut = endsOnPlate && (brace.BracingSettings?.CutTopBottomPlates ?? false);
            brace.GetAllBeams(doc).ForEach(x => x.SetParameterValue(GLOBAL_PARAMETERS.BRACE_TOP_BOTTOM_PLATES, cut));
        }

        /// <summary>
        /// The brace's segment takes the brace's line, and the brace its angle to the frame's
        /// left-to-right direction.
        /// </summary>
        public static void UpdateBraceParameters(FamilyInstance braceBeam, DiagonalFrameSegment brace, TotalFrame frame, FrameVectors fv)
        {
            if (braceBeam.GetLocationCurveCurve() is not Line line)
            {
                return;
            }

            brace.ProfileCurve.SetCurve(line);
            BraceUtils.SetBraceAngle(line.GetVectorOfCurve().GetMinAngle(fv.LeftToRight), line, fv, braceBeam);
        }

        public static void SetBracingBottomSlope(FamilyInstance braceBeam, FamilyInstance cornerBeam, TotalFrame frame)
        {
            SetSlope(braceBeam, cornerBeam, frame, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START);
        }

        public static void SetBracingTopSlope(FamilyInstance braceBeam, FamilyInstance cornerBeam, TotalFrame frame)
        {
            SetSlope(braceBeam, cornerBeam, frame, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END);
        }

        /// <summary>
        /// The end is cut along the face of the member it meets: the slope is the angle, in the
        /// frame's plane, between the brace and that member, at most a right angle.
        /// </summary>
        private static void SetSlope(FamilyInstance braceBeam, FamilyInstance cornerBeam, TotalFrame frame, string parameterName)
        {
            if (braceBeam == null || cornerBeam?.GetLocationCurveCurve() == null)
            {
                return;
            }

            var normal = frame.CommonWallFrameInfo.FrameV.Normal;
            var braceVector = ProjectionUtils.VectorProjectionOnPlane(braceBeam.GetVectorOfElementLocationCurve(), normal);
            var cornerVector = ProjectionUtils.VectorProjectionOnPlane(cornerBeam.GetVectorOfElementLocationCurve(), normal);
            braceBeam.SetParameterValue(parameterName, braceVector.GetMinAngle(cornerVector));
        }

        private XYZ GetCrossingPoint(BracingPickedPointInfo info, Document doc, TotalFrame frame)
        {
            var picked = info?.PickedSegment?.GetSegmentBeamAndRefreshInfo(doc, _frameManager);
            var crossing = info?.ClosestIntersectingSegment?.GetSegmentBeamAndRefreshInfo(doc, _frameManager);
            var pickedCurve = picked?.GetLocationCurveCurve();
            var crossingCurve = crossing?.GetLocationCurveCurve();
            if (pickedCurve == null || crossingCurve == null)
            {
                return null;
            }

            var plane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.Normal, pickedCurve.GetEndPoint(0));
            return CurveUtils.MakeUnbound(pickedCurve.CurveProjectionOnPlane(plane))
                .GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(crossingCurve.CurveProjectionOnPlane(plane)));
        }

        private static string GetSegmentUid(TotalFrame frame, FamilyInstance beam)
        {
            return beam == null ? null : frame.FindAnySegmentByBeamUid(beam.UniqueId, out _)?.UID;
        }

        private static void RemoveBrace(TotalFrame frame, DiagonalFrameSegment brace, Document doc)
        {
            brace.RemoveAllBeams(doc);
            frame.BracingManager.Braces.Remove(brace);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// The diagonal braces of a frame: what their ends meet, their side in the wall, the plates at
    /// their ends, their angle and the cut slopes of their ends; and the braces laid again along
    /// their lines when the frame is updated.
    /// </summary>
    public class BraceUpdater
    {
        private readonly WallFramingManager _frameManager;

        public BraceUpdater(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Each brace's member moved onto its line; a brace whose line now crosses an opening
        /// loses its member.
        /// </summary>
        public void UpdateBracing(TotalFrame frame, List<OrientedXYZBox> openingBoxes)
        {
            Document doc = _frameManager.FrameHost.Document;
            foreach (DiagonalFrameSegment brace in frame?.BracingManager?.Braces ?? new List<DiagonalFrameSegment>())
            {
                try
                {
                    if (!(brace?.ProfileCurve?.GetCurve() is Line line))
                    {
                        continue;
                    }

                    if (line.IsLineIntersectingBoxes(openingBoxes ?? new List<OrientedXYZBox>()))
                    {
                        brace.RemoveAllBeams(doc);
                        continue;
                    }

                    foreach (FamilyInstance beam in brace.GetAllBeams(doc))
                    {
                        UtilsWallPlus.AssignLocationCurve(beam, line, beam.Symbol, brace.ProfileCurve.FramingBeamsMngr);
                        UpdateBraceParameters(beam, brace, frame, frame.CommonWallFrameInfo.FrameV);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The brace's start takes the data of the lower member nearer it, its end that of the
        /// upper member nearer it (width, T join, flange).
        /// </summary>
        public static void SetBraceStartEndData(DiagonalFrameSegment segment, FamilyInstance brace, FamilyInstance bottomRight, FamilyInstance bottomLeft,
            FamilyInstance topRight, FamilyInstance topLeft, TotalFrame frame)
        {
            if (!(segment?.ProfileCurve?.GetCurve() is Line line) || brace == null)
            {
                return;
            }

            FamilyInstance atStart = Nearest(line.GetEndPoint(0), bottomRight, bottomLeft);
            FamilyInstance atEnd = Nearest(line.GetEndPoint(1), topRight, topLeft);
            if (atStart != null)
            {
                brace.SetStartData(atStart, true, true, false, false, false);
            }

            if (atEnd != null)
            {
                brace.SetEndData(atEnd, true, true, false, false, false);
            }
        }

        /// <summary>
        /// The brace's side in the wall: its insert flag for the side it is added to, and its side
        /// offset, half the room the layer leaves beside it, toward the external side (the
        /// internal side the other way, none at the center); turned as its settings ask.
        /// </summary>
        public static void SetLeftRightAndSideOffsetAndRotate(FamilyInstance brace, DiagonalFrameSegment segment, TotalFrame frame, FamilySymbol studSymbol,
            BracingInfo braceSettings)
        {
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (brace == null || fv == null || !(segment?.ProfileCurve?.GetCurve() is Line line))
            {
                return;
            }

            BraceUtils.ResetBraceInsertLeftRightParameter(brace);
            BraceUtils.SetBraceInsertLeftRight(brace, segment.BracingPossition, line.Direction, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
            double room = frame.GetCurrentLayerWidth() - brace.GetB();
            double offset = 0;
            if (segment.BracingPossition == BraceAddPossiton.ToExternalSide)
            {
                offset = room / 2;
            }
            else if (segment.BracingPossition == BraceAddPossiton.ToInternalSide)
            {
                offset = -room / 2;
            }

            FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, offset);
            CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), brace, fv.LeftToRight, braceSettings?.Rotate180 == true, null);
        }

        /// <summary>
        /// The plates nearest the brace's two ends become what the ends meet.
        /// </summary>
        public static void FindLeftRightPlatesForBrace(TotalFrame frame, DiagonalFrameSegment segment, Document doc)
        {
            if (frame == null || doc == null || !(segment?.ProfileCurve?.GetCurve() is Line line))
            {
                return;
            }

            var plates = frame.GetBeams(doc, new List<StudType> { StudType.TopStud, StudType.BottomStud })
                .Where(x => x?.GetLocationCurveLine() != null)
                .ToList();
            segment.StartInfo ??= new BracingPickedPointInfo();
            segment.EndInfo ??= new BracingPickedPointInfo();
            SetPlate(segment.StartInfo, line.GetEndPoint(0), plates);
            SetPlate(segment.EndInfo, line.GetEndPoint(1), plates);
        }

        /// <summary>
        /// The brace's angle to the frame's left-to-right direction (signed by its lean) and
        /// whether it cuts the plates.
        /// </summary>
        public static void UpdateBraceParameters(FamilyInstance brace, DiagonalFrameSegment segment, TotalFrame frame, FrameVectors fv)
        {
            if (brace == null || fv == null || !(segment?.ProfileCurve?.GetCurve() is Line line))
            {
                return;
            }

            BraceUtils.SetBraceAngle(AngleUtils.GetMinAngle(line.Direction, fv.LeftToRight), line, fv, brace);
            if (segment.BracingSettings != null)
            {
                FramingParameterUtils.SetParameterValue(brace, GLOBAL_PARAMETERS.BRACE_TOP_BOTTOM_PLATES, segment.BracingSettings.CutTopBottomPlates);
            }
        }

        /// <summary>
        /// The cut at the brace's start runs along the member it starts on.
        /// </summary>
        public static void SetBracingBottomSlope(FamilyInstance brace, FamilyInstance member, TotalFrame frame)
        {
            SetSlope(brace, member, frame, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, true);
        }

        /// <summary>
        /// The cut at the brace's end runs along the member it ends on.
        /// </summary>
        public static void SetBracingTopSlope(FamilyInstance brace, FamilyInstance member, TotalFrame frame)
        {
            SetSlope(brace, member, frame, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, false);
        }

        private static void SetSlope(FamilyInstance brace, FamilyInstance member, TotalFrame frame, string parameter, bool atStart)
        {
            Line braceLine = brace?.GetLocationCurveLine();
            Line memberLine = member?.GetLocationCurveLine();
            XYZ normal = frame?.CommonWallFrameInfo?.FrameV?.Normal;
            if (braceLine == null || memberLine == null || normal == null)
            {
                return;
            }

            double slope = atStart
                ? BlockingUpdater.GetStartSlopeNewWay(braceLine.Direction, memberLine.Direction, normal, true, false)
                : BlockingUpdater.GetEndSlopeNewWay(braceLine.Direction, memberLine.Direction, false, normal, true);
            FramingParameterUtils.SetParameterValue(brace, parameter, slope);
        }

        private static void SetPlate(BracingPickedPointInfo info, XYZ point, List<FamilyInstance> plates)
        {
            FamilyInstance plate = plates.OrderBy(x => x.GetLocationCurveLine().Distance(point)).FirstOrDefault();
            if (plate == null)
            {
                return;
            }

            info.ClosestIntersectingSegment = new LineBeamAndSegmentUID(plate.GetLocationCurveLine(), plate.UniqueId, plate, StudType.INVALID);
            info.ClosestIntersectingSegmentType = BracePickedType.Horizontal;
        }

        private static FamilyInstance Nearest(XYZ point, params FamilyInstance[] members)
        {
            return members.Where(x => x?.GetLocationCurveLine() != null)
                .OrderBy(x => x.GetLocationCurveLine().Distance(point))
                .FirstOrDefault();
        }
    }
}

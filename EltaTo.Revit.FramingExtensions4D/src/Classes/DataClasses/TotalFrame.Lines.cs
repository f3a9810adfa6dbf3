using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The lines of the frame's members: every beam with its segment and kind, and the lines that
    /// noggings are laid between, worked out from the segments and their settings.
    /// </summary>
    public partial class TotalFrame
    {
        /// <summary>
        /// The vertical members the settings ask for, one line a beam. Without settings every
        /// vertical member is taken; additional vertical elements only when asked.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetVerticalLinesAndBeams(Document doc, FetchVerticalLinesAndBeamsSettings frameSettings = null,
            FetchVerticalLinesAndBeamsSettings optionalSettings = null, bool includeAdditionalElements = false)
        {
            var settings = optionalSettings ?? frameSettings ?? FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings();
            var opening = settings.OpeningSettings ?? new FetchOpeningVerticalLinesAndBeamsSettings();
            var studTypes = new List<StudType>();
            void AddIf(bool condition, params StudType[] types)
            {
                if (condition)
                {
                    studTypes.AddRange(types);
                }
            }

            AddIf(settings.FrameEnds, StudType.WallEndStud);
            AddIf(settings.Studs, StudType.VerticalStud);
            AddIf(settings.TJoins, StudType.TJoinStud);
            AddIf(settings.Ridges, StudType.RidgeStud);
            AddIf(settings.VerticalNoggings, StudType.VerticalNoggingStud, StudType.VerticalFreeNoggingStud);
            AddIf(opening.King, StudType.KingStud);
            AddIf(opening.Trimmer, StudType.TrimmerStud);
            AddIf(opening.TopTrimmer, StudType.TopTrimmerStud);
            AddIf(opening.BottomTrimmer, StudType.BottomTrimmerStud);
            AddIf(opening.TopCripple, StudType.TopCrippleStud);
            AddIf(opening.BottomCripple, StudType.BottomCripleStud);
            AddIf(includeAdditionalElements, StudType.VerAdditionalElementStud, StudType.VerAdditionalElementSupportStud);

            var openingTypes = new[]
            {
                StudType.KingStud, StudType.TrimmerStud, StudType.TopTrimmerStud, StudType.BottomTrimmerStud, StudType.TopCrippleStud, StudType.BottomCripleStud
            };
            var result = new List<LineBeamAndSegmentUID>();
            foreach (var item in this.GetSegmentsWithStudType())
            {
                var takeUprightPlate = settings.VerticalPlates && (item.Value == StudType.TopStud || item.Value == StudType.BottomStud) && IsAlongBottomToTop(item.Key);
                if (!studTypes.Contains(item.Value) && !takeUprightPlate)
                {
                    continue;
                }

                var skipBuildInPlace = opening.DontTakeBuildInPlace && openingTypes.Contains(item.Value);
                result.AddRange(GetLinesAndBeams(item.Key, item.Value, doc, skipBuildInPlace));
            }

            return result;
        }

        /// <summary>
        /// The horizontal members: plates, noggings, headers and sills, and additional horizontal
        /// elements, each as asked; plates standing upright are left out.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetHorizontalLinesAndBeams(Document doc, bool plates = true, bool noggings = true, bool openingHorizontals = true,
            bool additionalElements = true)
        {
            var studTypes = new List<StudType>();
            if (plates)
            {
                studTypes.AddRange(new[] { StudType.TopStud, StudType.BottomStud, StudType.TopCover, StudType.BottomPad });
            }

            if (noggings)
            {
                studTypes.AddRange(new[] { StudType.NoggingStud, StudType.CutOpeningStud });
            }

            if (openingHorizontals)
            {
                studTypes.AddRange(new[] { StudType.HeaderStud, StudType.TopSupportHeaderStud, StudType.SillStud });
            }

            if (additionalElements)
            {
                studTypes.Add(StudType.HorAdditionalElementStud);
            }

            var result = new List<LineBeamAndSegmentUID>();
            foreach (var item in this.GetSegmentsWithStudType())
            {
                if (!studTypes.Contains(item.Value) || IsAlongBottomToTop(item.Key))
                {
                    continue;
                }

                result.AddRange(GetLinesAndBeams(item.Key, item.Value, doc, false));
            }

            return result;
        }

        private bool IsAlongBottomToTop(VerticalFrameSegment segment)
        {
            var line = segment.ProfileCurve?.GetCurve() as Line;
            var bottomToTop = CommonWallFrameInfo?.FrameV?.BottomToTop;
            return line != null && bottomToTop != null && Math.Abs(line.Direction.DotProduct(bottomToTop)).IsDoublesEqual(1);
        }

        private static IEnumerable<LineBeamAndSegmentUID> GetLinesAndBeams(VerticalFrameSegment segment, StudType studType, Document doc, bool skipBuildInPlace)
        {
            var framingBeams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
            if (framingBeams == null || framingBeams.Count == 0)
            {
                yield break;
            }

            for (int i = 0; i < framingBeams.Count; i++)
            {
                var beam = framingBeams[i]?.GetBeam(doc) as FamilyInstance;
                if (beam == null || skipBuildInPlace && IsBuildInPlace(beam))
                {
                    continue;
                }

                var line = (beam.Location as LocationCurve)?.Curve as Line ?? segment.ProfileCurve.GetLine();
                yield return new LineBeamAndSegmentUID(line, segment, beam, studType) { BeamIndexInSegment = i.ToString() };
            }
        }

        private static bool IsBuildInPlace(Element beam)
        {
            var parameter = beam.LookupParameter(GLOBAL_PARAMETERS.BUILD_IN_PLACE);
            return parameter != null && parameter.StorageType == StorageType.Integer && parameter.AsInteger() == 1;
        }

        /// <summary>
        /// The line noggings rest on over a bottom plate segment: the segment's line moved into
        /// the frame by the bottom offset and the height of the segment's plate block, worked out
        /// from the settings without the beams. With zero the segment's own line is given. The
        /// innermost plate beam and the plane that nogging ends are lengthened to come out.
        /// </summary>
        public static Curve GetBottomSegmentLineForNoggingsNoBeams(out Element bottomElem, out EndLengthen bottomRelativeLength, WallFramingManager frameManager,
            Document doc, ProfileSegment segment, TotalFrame frame, FrameDatumPlane profilePlane, bool zero)
        {
            var inward = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var distance = zero
                ? 0
                : WallFramingManager.GetBottomPlateAppliedOffset(segment,
                    frame.GetBottomOffset(true) + frame.GetPlateBlockHeight(segment, StudType.BottomStud, doc), frame.IsBottomRotateBySlope(segment));
            return GetPlateLineForNoggings(out bottomElem, out bottomRelativeLength, doc, segment, profilePlane, inward, distance);
        }

        public static Curve GetBottomSegmentLineForNoggingsNoBeams(WallFramingManager frameManager, Document doc, ProfileSegment segment, TotalFrame frame,
            FrameDatumPlane profilePlane, bool zero = false)
        {
            return GetBottomSegmentLineForNoggingsNoBeams(out _, out _, frameManager, doc, segment, frame, profilePlane, zero);
        }

        /// <summary>
        /// The line noggings stop at under a top plate segment, as for the bottom plates but moved
        /// down from the top.
        /// </summary>
        public static Curve GetTopSegmentLineForNoggingsNoBeams(WallFramingManager frameManager, out Element topElem, out EndLengthen topRelativeLength,
            Document doc, ProfileSegment segment, TotalFrame frame, FrameDatumPlane profilePlane, bool zero)
        {
            var inward = frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
            var distance = zero
                ? 0
                : WallFramingManager.GetTopPlateAppliedOffset(segment,
                    frame.GetTopOffset(true) + frame.GetPlateBlockHeight(segment, StudType.TopStud, doc), frame.IsTopRotateBySlope(segment));
            return GetPlateLineForNoggings(out topElem, out topRelativeLength, doc, segment, profilePlane, inward, distance);
        }

        public static Curve GetTopSegmentLineForNoggingsNoBeams(WallFramingManager frameManager, Document doc, ProfileSegment segment, TotalFrame frame,
            FrameDatumPlane profilePlane, bool zero = false)
        {
            return GetTopSegmentLineForNoggingsNoBeams(frameManager, out _, out _, doc, segment, frame, profilePlane, zero);
        }

        private static Curve GetPlateLineForNoggings(out Element innermostBeam, out EndLengthen relativeLength, Document doc, ProfileSegment segment,
            FrameDatumPlane profilePlane, XYZ inward, double distance)
        {
            var curve = segment.ProfileCurve.GetCurve();
            if (profilePlane != null)
            {
                curve = profilePlane.GetCurvePushedAlongsideCurve(curve, inward, distance) ?? curve;
                curve = profilePlane.PushCurveOnPlane(curve, false) ?? curve;
            }

            innermostBeam = segment.GetAllBeams(doc)?
                .Where(x => x?.Location is LocationCurve)
                .OrderByDescending(x => Midpoint(((LocationCurve)x.Location).Curve).DotProduct(inward))
                .FirstOrDefault();
            relativeLength = new EndLengthen(inward.Negate(), curve.GetEndPoint(0));
            return curve;
        }

        private static XYZ Midpoint(Curve curve)
        {
            return (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
        }

        /// <summary>
        /// Height of the plate block of the segment across the plates, from its settings.
        /// </summary>
        private double GetPlateBlockHeight(ProfileSegment segment, StudType studType, Document doc)
        {
            var block = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, this, studType)?.Block;
            if (block == null)
            {
                return 0;
            }

            var analyzer = new CustomJoinDimensionAnalyzer(block, GetCurrentLayerWidth(), doc);
            return analyzer.GetCustomDimension(CommonWallFrameInfo.FrameV.BottomToTop, CommonWallFrameInfo.FrameV.Normal);
        }

        /// <summary>
        /// The lines noggings butt against at a frame end: the end member lying furthest into the
        /// frame, or every member of the end when asked. An end without beams gives its segment
        /// line.
        /// </summary>
        public static List<Tuple<Curve, FamilyInstance>> GetSideSegmentLineForNogingsNoBeams(FrameDatumPlane profilePlane, EndFrameSegment segment, Document doc,
            XYZ frameStartToEndDir, TotalFrame frame, bool takeAllWallEndStuds)
        {
            var lines = GetBeamLines(segment, doc);
            if (lines.Count == 0)
            {
                return new List<Tuple<Curve, FamilyInstance>> { new Tuple<Curve, FamilyInstance>(segment.ProfileCurve.GetCurve(), null) };
            }

            if (takeAllWallEndStuds)
            {
                return lines;
            }

            var inward = segment.Side == FrameSide.Right ? frameStartToEndDir.Negate() : frameStartToEndDir;
            return new List<Tuple<Curve, FamilyInstance>> { lines.OrderByDescending(x => Midpoint(x.Item1).DotProduct(inward)).First() };
        }

        /// <summary>
        /// The line of every beam of a stud (a stud may be several beams side by side); a stud
        /// without beams gives its segment line.
        /// </summary>
        public static List<Tuple<Curve, FamilyInstance>> GetStudLineForNogingsNoBeams(VerticalFrameSegment segment, Document doc, TotalFrame frame, FrameDatumPlane profilePlane)
        {
            var lines = GetBeamLines(segment, doc);
            if (lines.Count == 0)
            {
                lines.Add(new Tuple<Curve, FamilyInstance>(segment.ProfileCurve.GetCurve(), null));
            }

            return lines;
        }

        private static List<Tuple<Curve, FamilyInstance>> GetBeamLines(VerticalFrameSegment segment, Document doc)
        {
            return (segment?.GetAllBeams(doc) ?? new List<FamilyInstance>())
                .Where(x => x?.Location is LocationCurve)
                .Select(x => new Tuple<Curve, FamilyInstance>(((LocationCurve)x.Location).Curve, x))
                .ToList();
        }

        /// <summary>
        /// The line of an opening member or a horizontal member: the line of its first beam, or
        /// the segment's line when it has none or when it belongs to a secondary stud system, which
        /// is laid out on the lines and not on the beams.
        /// </summary>
        public static Curve GetVerticalAndOpeningSegmentLineForNogingsNoBeams(out Element element, VerticalFrameSegment segment, CurveAndVerticalSegment curveAndSegment,
            Document doc, TotalFrame frame, FrameDatumPlane profilePlane, bool isHorizontal, bool isSecondaryStudSystem)
        {
            element = null;
            var fallback = curveAndSegment?.C ?? segment.ProfileCurve.GetCurve();
            if (isSecondaryStudSystem)
            {
                return fallback;
            }

            var first = GetBeamLines(segment, doc).FirstOrDefault();
            if (first == null)
            {
                return fallback;
            }

            element = first.Item2;
            return first.Item1;
        }
    }
}

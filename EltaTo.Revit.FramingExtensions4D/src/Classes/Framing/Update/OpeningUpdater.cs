using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Frames the openings of a frame: the trimmer studs on both sides of each opening from the
    /// bottom plate up to the header, the king studs outside them from plate to plate, the header
    /// over the opening and the sill under it, and the top and bottom cripples; joined openings
    /// through their joined opening updater. The overlay manager of the pass is shared with the
    /// cripple updaters, which check against it where a member may stand.
    /// </summary>
    public static class OpeningUpdater
    {
        public static OpeningOverlayManager OverlayManagerSingelton { get; set; }

        /// <summary>
        /// The top cripples laid in the pass, which the bottom cripples are aligned with.
        /// </summary>
        public static List<VerticalFrameSegment> _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

        /// <summary>
        /// The studs of the frame the cripples are aligned with when the frame asks for it.
        /// </summary>
        public static List<VerticalFrameSegment> _verticalSegmenstForCripples = new List<VerticalFrameSegment>();

        /// <summary>
        /// Frames the openings given. The first pass runs before the studs exist, so the cripples
        /// are aligned with studs only in a later pass. Returns true when the user stopped the
        /// framing.
        /// </summary>
        public static bool UpdateOpenings(FramingHost frameHost, Document doc, List<FrameOpening> frameOpenings, FamilySymbol studSymbol, Level level,
            TotalFrame frame, FramingUpdater updater, HostObjectProfileInLayer frameHostProfile, WallFramingManager frameManager, bool firstPass)
        {
            OverlayManagerSingelton = new OpeningOverlayManager(frame, doc);
            _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();
            _verticalSegmenstForCripples = firstPass ? new List<VerticalFrameSegment>() : GetVerticalSegments(doc, frame, frameManager);
            var intersectionProvider = new ProfileIntersectionProvider(frameHostProfile.Profile, frameManager.DatumPlane);
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            double layerWidth = frame.GetCurrentLayerWidth();
            bool alignWithStuds = !firstPass && frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds == true;

            foreach (FrameOpening fOpening in frameOpenings ?? new List<FrameOpening>())
            {
                if (fOpening?.OpeningInfo == null)
                {
                    continue;
                }

                if (fOpening.IsJoinedOpening())
                {
                    var joinedUpdater = new JoinedOpeningUpdater(frameHost, level, frame, layerWidth, intersectionProvider, fv, studSymbol, frameManager);
                    joinedUpdater.Init(fOpening.JoinedOpening);
                    joinedUpdater.CalculateIntermediateData(fOpening.JoinedOpening, alignWithStuds);
                    joinedUpdater.CreateUpdateTopCrippleStuds(fOpening.JoinedOpening);
                }
                else
                {
                    UpdateSingleOpening(fOpening, doc, frame, frameManager, intersectionProvider, studSymbol, layerWidth, alignWithStuds);
                }

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The studs of the frame with members.
        /// </summary>
        public static List<VerticalFrameSegment> GetVerticalSegments(Document doc, TotalFrame frame, WallFramingManager frameManager)
        {
            return frame.GetStudSegments().Where(x => x?.GetAllBeams(doc).Any() == true).ToList();
        }

        /// <summary>
        /// Compares the openings of the host with those of the frame by their UIDs: openings the
        /// frame does not have yet are added, those the host no longer has are removed, and those
        /// whose outline changed in the frame's plane are updated.
        /// </summary>
        public static void GetOpeningChanges(List<FrameOpening> hostOpenings, List<FrameOpening> frameOpenings, out List<FrameOpening> added,
            out List<FrameOpening> updated, out List<FrameOpening> removed, Document doc, FramingHost frameHost, TotalFrame frame, FrameDatumPlane plane)
        {
            hostOpenings ??= new List<FrameOpening>();
            frameOpenings ??= new List<FrameOpening>();
            added = hostOpenings.Where(x => frameOpenings.All(y => y.OpeningInfo?.OpeningUID != x.OpeningInfo?.OpeningUID)).ToList();
            removed = frameOpenings.Where(x => !x.IsJoinedOpening() && hostOpenings.All(y => y.OpeningInfo?.OpeningUID != x.OpeningInfo?.OpeningUID)).ToList();
            updated = new List<FrameOpening>();
            foreach (FrameOpening hostOpening in hostOpenings)
            {
                FrameOpening framed = frameOpenings.FirstOrDefault(x => x.OpeningInfo?.OpeningUID == hostOpening.OpeningInfo?.OpeningUID);
                ProfileCurveModel outline = GetOutline(hostOpening.OpeningInfo?.GetOpening(doc), plane);
                if (framed != null && outline != null && !IsSameOutline(framed.OpeningInfo.ProfileOfOpening, outline))
                {
                    updated.Add(framed);
                }
            }
        }

        /// <summary>
        /// Reads the outline of the opening element again in the frame's plane, and where it
        /// stands.
        /// </summary>
        public static void RefreshOpeningInfo(FrameOpening fOpening, Document doc, TotalFrame frame, WallFramingManager frameManager)
        {
            Element opening = fOpening?.OpeningInfo?.GetOpening(doc);
            ProfileCurveModel outline = GetOutline(opening, frameManager.DatumPlane);
            if (outline == null)
            {
                return;
            }

            fOpening.OpeningInfo.ProfileOfOpening = outline;
            fOpening.OpeningInfo.FrameVectors = frame.CommonWallFrameInfo.FrameV;
            XYZ location = (opening.Location as LocationPoint)?.Point
                ?? outline.AllCurves.Select(x => x.Evaluate(0.5, true)).Aggregate((a, b) => a + b) / outline.AllCurves.Count;
            fOpening.OpeningInfo.LocationPoint = new EltaTo.Revit.Extentions.Serialization.XYZ(location);
        }

        /// <summary>
        /// The type of the top cripples: the first type of the opening's top cripple block, or the
        /// stud type when the block has none or the stud type is asked for.
        /// </summary>
        public static FamilySymbol GetTopCrippleSymbol(FrameOpening fOpening, FamilySymbol studSymbol, Document doc, double currentLayerWidth, bool useStudSymbol)
        {
            if (useStudSymbol)
            {
                return studSymbol;
            }

            var block = fOpening?.OpeningSettings?.TopCrippleBlock?.CustomConnection;
            return block?.Definition?.GetFirstSymbol(doc, currentLayerWidth) ?? studSymbol;
        }

        /// <summary>
        /// Top cripples stand on the header unless a sloped header frame carries cripples of its
        /// own.
        /// </summary>
        public static bool IsTopCripplesAllowed(FrameOpening fOpening, bool headerFrameExists)
        {
            return fOpening?.TopCrippleStudsManager != null && !headerFrameExists;
        }

        /// <summary>
        /// A top cripple starts at the header's top: its start flange is half the height the
        /// header's members take when the header is sloped, none on a level header.
        /// </summary>
        public static void SetTopSlopeAndFlangeForTopOpening(SharedSegmentAndHeaderSimple header, FamilyInstance beam, FramingBeam framingBeam, TotalFrame frame, bool top)
        {
            SetSlopeAndFlange(header?.Header?.TopSegment, beam, frame, top ? StartFlangeParameter : EndFlangeParameter);
        }

        /// <summary>
        /// A bottom cripple ends at the sill's bottom, with the sill's slope at its end.
        /// </summary>
        public static void SetTopSlopeAndFlangeForBottomOpening(SharedSegmentAndSill sill, FamilyInstance beam, FramingBeam framingBeam, TotalFrame frame)
        {
            SetSlopeAndFlange(sill?.Sill?.BottomSegment, beam, frame, EndFlangeParameter);
        }

        /// <summary>
        /// Where a bottom cripple ending at the point meets the sill frame of the opening, when the
        /// opening has one with members: the point moved along the frame's vertical onto it, the
        /// cripple joined to its member there and kept clear of the opening's protection boxes.
        /// </summary>
        public static PointAndElement GetEndIntersectionWithSillFrameIfNeeded(Document doc, FrameOpening fOpening, XYZ end, FrameVectors fv,
            FramingBeam framingBeam, SharedSegmentAndSill sill, string openingUid, TotalFrame frame)
        {
            if (fOpening == null || !fOpening.DoesSillFrameExists(fv))
            {
                return new PointAndElement(end, null);
            }

            foreach (BottomProfileSegment segment in fOpening.SillFrame.GetAllSegments())
            {
                FamilyInstance member = segment.GetAllBeams(doc).FirstOrDefault();
                if (member == null || !(segment.ProfileCurve?.GetCurve() is Line line))
                {
                    continue;
                }

                XYZ hit = IntersectLines(end, fv.BottomToTop, line.GetEndPoint(0), line.Direction);
                if (hit != null && IsWithin(line, hit))
                {
                    framingBeam.JoinstoOnEnd = new PointAndElement(hit, member, true);
                    return framingBeam.JoinstoOnEnd;
                }
            }

            return new PointAndElement(end, null);
        }

        private const string StartFlangeParameter = "Start Flange";

        private const string EndFlangeParameter = "End Flange";

        private static void UpdateSingleOpening(FrameOpening fOpening, Document doc, TotalFrame frame, WallFramingManager frameManager,
            ProfileIntersectionProvider intersectionProvider, FamilySymbol studSymbol, double layerWidth, bool alignWithStuds)
        {
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            FrameOpeningInfo info = fOpening.OpeningInfo;
            string openingUid = info.OpeningUID;
            Line top = info.GetTopCurveWithBothOpeningOffsets(fv, fOpening, true, false, false);
            Line bottom = info.GetBottomCurveWithOpeningOffset(fv, fOpening, true);
            Line left = info.GetLeftCurveWithOpeningOffset(fv, fOpening, true, true);
            Line right = info.GetRightCurveWithOpeningOffset(fv, fOpening, true, true);
            if (top == null || left == null || right == null)
            {
                return;
            }

            fOpening.TrimmerStudsManager ??= new MainTrimmerStudManager();
            fOpening.KingStudsManager ??= new KingStudManager();
            fOpening.TrimmerStudsManager.CustomTrimmerType = fOpening.OpeningSettings?.CustomTrimmerType;

            // Trimmers carry the header, so they stop under it; kings run from plate to plate.
            double trimmersLeft = PlaceSideMembers(fOpening.TrimmerStudsManager.LeftStuds, fOpening.TrimmerStudsManager.CustomTrimmerType?.GetCustomConnection(true),
                left, fv.LeftToRight.Negate(), top, doc, frame, frameManager, intersectionProvider, layerWidth, openingUid, StudType.TrimmerStud);
            double trimmersRight = PlaceSideMembers(fOpening.TrimmerStudsManager.RightStuds, fOpening.TrimmerStudsManager.CustomTrimmerType?.GetCustomConnection(false),
                right, fv.LeftToRight, top, doc, frame, frameManager, intersectionProvider, layerWidth, openingUid, StudType.TrimmerStud);
            CustomKingType kings = fOpening.OpeningSettings?.CustomKingType;
            PlaceSideMembers(fOpening.KingStudsManager.LeftStuds, kings?.CustomKingTypeLeft, Move(left, fv.LeftToRight.Negate() * trimmersLeft), fv.LeftToRight.Negate(),
                null, doc, frame, frameManager, intersectionProvider, layerWidth, openingUid, StudType.KingStud);
            PlaceSideMembers(fOpening.KingStudsManager.RightStuds, kings?.CustomKingTypeRight, Move(right, fv.LeftToRight * trimmersRight), fv.LeftToRight,
                null, doc, frame, frameManager, intersectionProvider, layerWidth, openingUid, StudType.KingStud);

            // The header spans the opening and the trimmers under its ends (a custom header spans
            // the opening, and its framer lays it over the trimmers); the sill spans the opening
            // between the trimmers.
            fOpening.OpeningHeader ??= new OpeningHeader();
            var header = new SharedSegmentAndHeader(fOpening, doc, frame);
            fOpening.OpeningHeader.TopSegment.ProfileCurve.SetCurve(header.IsCustom()
                ? top : Line.CreateBound(top.GetEndPoint(0) - top.Direction * trimmersLeft, top.GetEndPoint(1) + top.Direction * trimmersRight));
            if (header.IsCustom())
            {
                new CustomHeaderFramer(frameManager, StudType.HeaderStud).CreateUpdateOpeningHeader(fOpening, header, info.OffsetInfo);
            }
            else
            {
                PlaceLayeredMembers(fOpening.OpeningHeader.TopSegment, fOpening.OpeningSettings?.HeaderTypes?.Types, fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve() as Line,
                    fv.BottomToTop, doc, frame, frameManager, layerWidth, openingUid, StudType.HeaderStud);
            }

            if (bottom != null)
            {
                fOpening.OpeningSill ??= new OpeningSill();
                fOpening.OpeningSill.BottomSegment.ProfileCurve.SetCurve(bottom);
                if (fOpening.OpeningSill.SillType == OpeningSillType.CustomSillType)
                {
                    PlaceHorizontalMembers(fOpening.OpeningSill.BottomSegment, fOpening.OpeningSettings?.CustomSillType, bottom, fv.BottomToTop.Negate(),
                        doc, frame, frameManager, layerWidth, openingUid);
                }
                else
                {
                    PlaceLayeredMembers(fOpening.OpeningSill.BottomSegment, fOpening.OpeningSettings?.SillLayeredTypes?.Types, bottom, fv.BottomToTop.Negate(),
                        doc, frame, frameManager, layerWidth, openingUid, StudType.SillStud);
                }
            }

            var sill = new SharedSegmentAndSill(fOpening, doc, frame);
            if (fOpening.TopCrippleStudsManager != null)
            {
                TopCrippleUpdaterFactory.Create(frameManager, fOpening, intersectionProvider, GetTopCrippleSymbol(fOpening, studSymbol, doc, layerWidth, false),
                        header, fOpening.TopCrippleStudsManager, openingUid, fOpening.GetTopOffset(true), alignWithStuds, _verticalSegmenstForCripples)
                    .CreateUpdateTopCripples(fOpening.DoesHeaderFrameExists(fv));
            }

            if (fOpening.BottomCrippleStudsManager != null && bottom != null)
            {
                BottomCrippleUpdaterFactory.Create(frameManager, fOpening, intersectionProvider, sill, fOpening.BottomCrippleStudsManager, openingUid,
                        fOpening.GetBottomOffset(true), alignWithStuds, _verticalSegmenstForCripples,
                        fOpening.OpeningSettings?.BottomCrippleBlock?.CustomConnection)
                    .CreateUpdateBottomCrippleStuds(fOpening.DoesSillFrameExists(fv));
            }
        }

        /// <summary>
        /// Lays the members of the connection on one side of the opening, from the side line
        /// outward, each from the bottom of the profile up to the header line when one is given
        /// or to the top of the profile, turned as the opening's verticals of that side by their
        /// items. The members already laid are moved and kept, set to the same turn. Returns the
        /// width the members take across the frame.
        /// </summary>
        private static double PlaceSideMembers(VerticalFrameSegmentGroup group, CustomConnectionBase connection, Line side, XYZ outward, Line header,
            Document doc, TotalFrame frame, WallFramingManager frameManager, IProfileIntersectionProvider intersectionProvider, double layerWidth,
            string openingUid, StudType studType)
        {
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            List<CustomJoinItemAnalyzed> items = connection?.Definition == null
                ? new List<CustomJoinItemAnalyzed>()
                : new CustomJoinAnalyzer(connection, layerWidth, doc, null, null, frame.GetIFamilySymbolAndDimensionDataProvider())
                    .AnalyzeT(XYZ.Zero, outward, fv.Normal, fv.Normal, 0);
            var segments = new List<VerticalFrameSegment>();
            double width = 0;
            for (int i = 0; i < items.Count; i++)
            {
                CustomJoinItemAnalyzed item = items[i];
                XYZ point = side.GetEndPoint(0) + item.TranslationFromZeroXAxis;
                intersectionProvider.ProvideIntersection(doc, point, fv.BottomToTop, out XYZ bottomPoint, out XYZ topPoint);
                if (header != null)
                {
                    topPoint = IntersectLines(point, fv.BottomToTop, header.GetEndPoint(0), header.Direction) ?? topPoint;
                }

                width = System.Math.Max(width, item.TranslationFromZeroXAxis.DotProduct(outward) + item.Symbol.B / 2);
                if (bottomPoint == null || topPoint == null || bottomPoint.DistanceTo(topPoint) < 1e-6)
                {
                    continue;
                }

                Line insertLine = Line.CreateBound(bottomPoint, topPoint);
                VerticalFrameSegment segment = group.Segments.ElementAtOrDefault(i) ?? new VerticalFrameSegment(insertLine, i, group.Side);
                segment.ProfileCurve.SetCurve(insertLine);
                FramingBeam placed = SetMember(segment, insertLine, item.Symbol.Symbol, doc, frame, frameManager, openingUid, studType);
                BeamRotator.RotateOpeningVertical(frameManager, placed.GetBeam(doc) as FamilyInstance, placed, item.Item.JoinItemDefinition, group.Side);
                segments.Add(segment);
            }

            foreach (VerticalFrameSegment stale in group.Segments.Skip(segments.Count))
            {
                stale?.RemoveAllBeams(doc);
            }

            group.Segments = segments;
            return width;
        }

        /// <summary>
        /// Lays the members of the connection along the line, stacked away from the opening, each
        /// turned as a custom sill by its item.
        /// </summary>
        private static void PlaceHorizontalMembers(FrameOpeningSegment segment, CustomConnectionBase connection, Line line, XYZ away,
            Document doc, TotalFrame frame, WallFramingManager frameManager, double layerWidth, string openingUid)
        {
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            List<CustomJoinItemAnalyzed> items = connection?.Definition == null
                ? new List<CustomJoinItemAnalyzed>()
                : new CustomJoinAnalyzer(connection, layerWidth, doc, null, null, frame.GetIFamilySymbolAndDimensionDataProvider())
                    .AnalyzeT(XYZ.Zero, away, fv.Normal, fv.Normal, 0);
            PlaceStacked(segment, items.Select(x => new KeyValuePair<FamilySymbol, XYZ>(x.Symbol.Symbol, x.TranslationFromZeroXAxis)).ToList(), line,
                doc, frame, frameManager, openingUid, StudType.SillStud);
            for (int i = 0; i < items.Count; i++)
            {
                BeamRotator.RotateSillSillHeader(frameManager, items[i], away, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeam(doc) as FamilyInstance, true);
            }
        }

        /// <summary>
        /// Lays one member of each layer type along the line, each layer the depth of the one
        /// before further away from the opening.
        /// </summary>
        private static void PlaceLayeredMembers<T>(FrameOpeningSegment segment, List<T> types, Line line, XYZ away, Document doc, TotalFrame frame,
            WallFramingManager frameManager, double layerWidth, string openingUid, StudType studType) where T : SerializedTypeByDepth
        {
            if (line == null)
            {
                return;
            }

            var members = new List<KeyValuePair<FamilySymbol, XYZ>>();
            double distance = 0;
            foreach (T type in types ?? new List<T>())
            {
                FamilySymbol symbol = type?.GetSymbol(doc, layerWidth);
                if (symbol == null)
                {
                    continue;
                }

                members.Add(new KeyValuePair<FamilySymbol, XYZ>(symbol, away * (distance + type.Depth / 2)));
                distance += type.Depth;
            }

            PlaceStacked(segment, members, line, doc, frame, frameManager, openingUid, studType);
        }

        /// <summary>
        /// Lays each member along the line moved by its translation, keeping the members already
        /// laid in their slots, and removes the members of slots no longer used.
        /// </summary>
        private static void PlaceStacked(FrameOpeningSegment segment, List<KeyValuePair<FamilySymbol, XYZ>> members, Line line, Document doc,
            TotalFrame frame, WallFramingManager frameManager, string openingUid, StudType studType)
        {
            List<FramingBeam> framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
            for (int i = 0; i < members.Count; i++)
            {
                FramingBeam placed = PlaceOrMove(framingBeams.ElementAtOrDefault(i), Move(line, members[i].Value), members[i].Key, doc, frame, frameManager, openingUid);
                if (i < framingBeams.Count)
                {
                    framingBeams[i] = placed;
                }
                else
                {
                    framingBeams.Add(placed);
                }

                OverlayManagerSingelton?.Add(placed.GetBeam(doc) as FamilyInstance, studType, openingUid, segment.TMP_TAG);
            }

            for (int i = framingBeams.Count - 1; i >= members.Count; i--)
            {
                framingBeams[i]?.RemoveAll(doc);
                framingBeams.RemoveAt(i);
            }
        }

        private static FramingBeam SetMember(VerticalFrameSegment segment, Line insertLine, FamilySymbol symbol, Document doc, TotalFrame frame,
            WallFramingManager frameManager, string openingUid, StudType studType)
        {
            List<FramingBeam> framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
            FramingBeam placed = PlaceOrMove(framingBeams.FirstOrDefault(), insertLine, symbol, doc, frame, frameManager, openingUid);
            if (framingBeams.Count == 0)
            {
                framingBeams.Add(placed);
            }
            else
            {
                framingBeams[0] = placed;
            }

            OverlayManagerSingelton?.Add(placed.GetBeam(doc) as FamilyInstance, studType, openingUid, segment.TMP_TAG);
            return placed;
        }

        /// <summary>
        /// Moves the member of the framing beam onto the line, or places a new one when it has
        /// none or its type is another.
        /// </summary>
        internal static FramingBeam PlaceOrMove(FramingBeam framingBeam, Line insertLine, FamilySymbol symbol, Document doc, TotalFrame frame,
            WallFramingManager frameManager, string openingUid)
        {
            FamilyInstance beam = framingBeam?.GetBeam(doc) as FamilyInstance;
            if (beam != null && beam.Symbol?.Id == symbol?.Id && beam.Location is LocationCurve location)
            {
                if (!BeamCreator.IsBeamLocked(beam))
                {
                    location.Curve = insertLine;
                }

                return framingBeam;
            }

            framingBeam?.RemoveAll(doc);
            beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameManager.FrameHost.UniqueId, doc, symbol, frameManager.FrameHostLevel, insertLine,
                frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, openingUid, false);
            return new FramingBeam(beam);
        }

        private static void SetSlopeAndFlange(FrameOpeningSegment segment, FamilyInstance beam, TotalFrame frame, string flangeParameter)
        {
            if (beam == null || !(segment?.ProfileCurve?.GetCurve() is Line line))
            {
                return;
            }

            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            double slope = BeamCreator.GetAnglePerpendicularyWithGround(fv, line.Direction, true);
            double height = segment.GetBeamsExtent(beam.Document, segment.GetStackVector(fv.Normal, flangeParameter == StartFlangeParameter));
            FramingParameterUtils.SetParameterValue(beam, flangeParameter, System.Math.Abs(System.Math.Tan(slope)) * height / 2);
            FramingParameterUtils.SetParameterValue(beam, flangeParameter == StartFlangeParameter ? GLOBAL_PARAMETERS.SLOPE_START2 : GLOBAL_PARAMETERS.SLOPE_END2, slope);
        }

        /// <summary>
        /// The outline of the element's box in the plane: a rectangle along the plane's left-to-right
        /// and bottom-to-top directions.
        /// </summary>
        private static ProfileCurveModel GetOutline(Element opening, FrameDatumPlane plane)
        {
            BoundingBoxXYZ box = opening?.get_BoundingBox(null);
            if (box == null || plane == null)
            {
                return null;
            }

            var corners = new List<XYZ>();
            foreach (double x in new[] { box.Min.X, box.Max.X })
            foreach (double y in new[] { box.Min.Y, box.Max.Y })
            foreach (double z in new[] { box.Min.Z, box.Max.Z })
            {
                corners.Add(plane.PointProjectionOnPlane(new XYZ(x, y, z)));
            }

            XYZ origin = plane.FramePlane.Origin;
            double uMin = corners.Min(p => (p - origin).DotProduct(plane.LeftToRight));
            double uMax = corners.Max(p => (p - origin).DotProduct(plane.LeftToRight));
            double vMin = corners.Min(p => (p - origin).DotProduct(plane.BottomToTop));
            double vMax = corners.Max(p => (p - origin).DotProduct(plane.BottomToTop));
            if (uMax - uMin < 1e-6 || vMax - vMin < 1e-6)
            {
                return null;
            }

            XYZ bottomLeft = origin + plane.LeftToRight * uMin + plane.BottomToTop * vMin;
            XYZ bottomRight = origin + plane.LeftToRight * uMax + plane.BottomToTop * vMin;
            XYZ topLeft = origin + plane.LeftToRight * uMin + plane.BottomToTop * vMax;
            XYZ topRight = origin + plane.LeftToRight * uMax + plane.BottomToTop * vMax;
            return new ProfileCurveModel(new List<Curve> { Line.CreateBound(bottomLeft, bottomRight) }, new List<Curve> { Line.CreateBound(bottomLeft, topLeft) },
                new List<Curve> { Line.CreateBound(bottomRight, topRight) }, new List<Curve> { Line.CreateBound(topLeft, topRight) });
        }

        private static bool IsSameOutline(ProfileCurveModel a, ProfileCurveModel b)
        {
            if (a == null)
            {
                return false;
            }

            List<XYZ> pointsA = a.AllCurves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            List<XYZ> pointsB = b.AllCurves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            return pointsA.Count == pointsB.Count && pointsA.All(p => pointsB.Any(q => q.IsAlmostEqualTo(p)));
        }

        /// <summary>
        /// Where the line through the first point along the first direction crosses the line
        /// through the second point along the second direction; null when they run side by side.
        /// </summary>
        private static XYZ IntersectLines(XYZ p, XYZ d, XYZ q, XYZ e)
        {
            XYZ cross = d.CrossProduct(e);
            double denominator = cross.DotProduct(cross);
            if (denominator < 1e-12)
            {
                return null;
            }

            double t = (q - p).CrossProduct(e).DotProduct(cross) / denominator;
            return p + d * t;
        }

        private static bool IsWithin(Line line, XYZ point)
        {
            return System.Math.Abs(line.GetEndPoint(0).DistanceTo(point) + point.DistanceTo(line.GetEndPoint(1)) - line.Length) < 1e-6;
        }

        private static Line Move(Line line, XYZ move)
        {
            return Line.CreateBound(line.GetEndPoint(0) + move, line.GetEndPoint(1) + move);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Convert;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// An opening of a frame with the members framed around it: the king and trimmer studs on
    /// its sides, the top and bottom trimmers and cripples, the header, the top support header,
    /// the sill and the header and sill frames, with the settings it was framed by. Openings
    /// framed as one keep the join in JoinedOpening.
    /// </summary>
    public class FrameOpening
    {
        public FrameOpeningInfo OpeningInfo { get; set; }

        public DefaultOpeningFrameInfoBase OpeningSettings { get; set; }

        /// <summary>
        /// The name of the configuration the opening was first framed with.
        /// </summary>
        public string InitialConfigurationName { get; set; }

        /// <summary>
        /// Not stored with the frame: the joins are worked out again from the frame's openings.
        /// </summary>
        [XmlIgnore]
        public JoinedFrameOpening JoinedOpening { get; set; }

        public KingStudManager KingStudsManager { get; set; }

        public MainTrimmerStudManager TrimmerStudsManager { get; set; }

        public TrimmerStudManager TopTrimmerStudsManager { get; set; }

        public TrimmerStudManager BottomTrimmerStudsManager { get; set; }

        public CrippleStudManager TopCrippleStudsManager { get; set; }

        public CrippleStudManager BottomCrippleStudsManager { get; set; }

        public OpeningHeader OpeningHeader { get; set; }

        public OpeningHeader TopSupportHeader { get; set; }

        public OpeningSill OpeningSill { get; set; }

        public OpeningHeaderFrame HeaderFrame { get; set; } = new OpeningHeaderFrame();

        public OpeningHeaderFrame SillFrame { get; set; } = new OpeningHeaderFrame();

        public bool IsJoinedOpening()
        {
            return JoinedOpening != null;
        }

        /// <summary>
        /// The single openings this one stands for: itself, or for a joined opening the openings
        /// in the join, with the joined opening itself first when asked for.
        /// </summary>
        public List<FrameOpening> GetSingleFrameOpenings(bool includeJoinedOpening = true)
        {
            if (!IsJoinedOpening())
            {
                return new List<FrameOpening> { this };
            }

            var result = new List<FrameOpening>();
            if (includeJoinedOpening)
            {
                result.Add(this);
            }

            result.AddRange((JoinedOpening.OpeningsInJoin ?? new List<FrameOpening>()).Where(x => x != null && x != this));
            return result;
        }

        /// <summary>
        /// True when a king stud with beams stands on the side, or on either side when no side
        /// is given.
        /// </summary>
        public bool HasKingBeams(FrameSide side = FrameSide.Undefined)
        {
            return GetKingSegments(side).Any(VerticalFrameSegment.HasFramingBeams);
        }

        public bool HasTrimmers()
        {
            return (TrimmerStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>()).Any(VerticalFrameSegment.HasFramingBeams);
        }

        public bool HasTopTrimmers()
        {
            return (TopTrimmerStudsManager?.GetAllSegments() ?? new List<VerticalFrameSegment>()).Any(VerticalFrameSegment.HasFramingBeams);
        }

        public bool HasSills()
        {
            return OpeningSill?.BottomSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count > 0;
        }

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            return GetBeams(GetKingSegments(FrameSide.Undefined), doc);
        }

        public List<FamilyInstance> GetLeftKingAndTrimmers(Document doc)
        {
            return GetBeams(GetKingSegments(FrameSide.Left).Concat(TrimmerStudsManager?.GetLeftSegments() ?? new List<VerticalFrameSegment>()), doc);
        }

        public List<FamilyInstance> GetRightKingAndTrimmers(Document doc)
        {
            return GetBeams(GetKingSegments(FrameSide.Right).Concat(TrimmerStudsManager?.GetRightSegments() ?? new List<VerticalFrameSegment>()), doc);
        }

        /// <summary>
        /// The header's beams; zero-volume members are left out when asked.
        /// </summary>
        public List<FamilyInstance> GetHeaderBeams(Document doc, bool onlyNonZeroVolume)
        {
            return Filter(OpeningHeader?.TopSegment?.GetAllBeams(doc), onlyNonZeroVolume);
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool onlyNonZeroVolume)
        {
            return Filter(TopSupportHeader?.TopSegment?.GetAllBeams(doc), onlyNonZeroVolume);
        }

        public List<FamilyInstance> GetSillBeams(Document doc, bool onlyNonZeroVolume)
        {
            return Filter(OpeningSill?.BottomSegment?.GetAllBeams(doc), onlyNonZeroVolume);
        }

        public List<FamilyInstance> GetHeaderFrameBeams(Document doc)
        {
            return HeaderFrame?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillFrameBeams(Document doc)
        {
            return SillFrame?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetHeaderAndHeaderFrameBeams(Document doc, bool onlyNonZeroVolume)
        {
            return GetHeaderBeams(doc, onlyNonZeroVolume).Concat(Filter(GetHeaderFrameBeams(doc), onlyNonZeroVolume)).ToList();
        }

        public List<FamilyInstance> GetSillAndSillFrameBeams(Document doc, bool onlyNonZeroVolume)
        {
            return GetSillBeams(doc, onlyNonZeroVolume).Concat(Filter(GetSillFrameBeams(doc), onlyNonZeroVolume)).ToList();
        }

        /// <summary>
        /// The diagonal braces kept on the header's beams.
        /// </summary>
        public List<FamilyInstance> GetHeaderBraceBeams(Document doc)
        {
            return GetBraceBeams(OpeningHeader?.TopSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams, doc);
        }

        public List<FamilyInstance> GetSillBraceBeams(Document doc)
        {
            return GetBraceBeams(OpeningSill?.BottomSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams, doc);
        }

        /// <summary>
        /// The members standing on the header: top cripples, top trimmers and the cripples on
        /// the header frame's ridges.
        /// </summary>
        public List<FamilyInstance> GetBeamsAboveHeaderBeams(Document doc)
        {
            var result = GetBeams(TopCrippleStudsManager?.GetAllSegments(), doc);
            result.AddRange(GetBeams(TopTrimmerStudsManager?.GetAllSegments(), doc));
            result.AddRange(HeaderFrame?.TopCripleRidges?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            return result;
        }

        /// <summary>
        /// The members under the sill: bottom cripples, bottom trimmers and the cripples on the
        /// sill frame's ridges.
        /// </summary>
        public List<FamilyInstance> GetBeamsBelowSillBeams(Document doc)
        {
            var result = GetBeams(BottomCrippleStudsManager?.GetAllSegments(), doc);
            result.AddRange(GetBeams(BottomTrimmerStudsManager?.GetAllSegments(), doc));
            result.AddRange(SillFrame?.TopCripleRidges?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            return result;
        }

        /// <summary>
        /// Every member of the opening once: kings, trimmers, cripples, headers, sill and the
        /// header and sill frames, with the header and sill braces when asked.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool onlyNonZeroVolume, bool includeBraces)
        {
            var result = new List<FamilyInstance>();
            result.AddRange(GetLeftKingAndTrimmers(doc));
            result.AddRange(GetRightKingAndTrimmers(doc));
            result.AddRange(GetHeaderAndHeaderFrameBeams(doc, false));
            result.AddRange(GetTopSupportHeaderBeams(doc, false));
            result.AddRange(GetSillAndSillFrameBeams(doc, false));
            result.AddRange(GetBeamsAboveHeaderBeams(doc));
            result.AddRange(GetBeamsBelowSillBeams(doc));
            if (includeBraces)
            {
                result.AddRange(GetHeaderBraceBeams(doc));
                result.AddRange(GetSillBraceBeams(doc));
            }

            return Filter(result.GroupBy(x => x.Id).Select(x => x.First()), onlyNonZeroVolume);
        }

        /// <summary>
        /// The lowest of the sill's beams.
        /// </summary>
        public FamilyInstance GetMostBottomSillBeam(Document doc)
        {
            return GetSillBeams(doc, false)
                .OrderBy(x => LocationUtils.GetLocationCurveCurve(x)?.Evaluate(0.5, true).Z ?? double.MaxValue)
                .FirstOrDefault();
        }

        /// <summary>
        /// True when the header frame has segments that do not run along the frame, so the top
        /// of the opening is framed sloped.
        /// </summary>
        public bool DoesHeaderFrameExists(FrameVectors fv)
        {
            return HasSlopedSegments(HeaderFrame, fv);
        }

        public bool DoesSillFrameExists(FrameVectors fv)
        {
            return HasSlopedSegments(SillFrame, fv);
        }

        /// <summary>
        /// The category of the opening's element (a door, a window, an opening cut).
        /// </summary>
        public BuiltInCategory GetOpeningCategory(Document doc)
        {
            Element opening = OpeningInfo?.GetOpening(doc);
            return opening?.Category == null ? BuiltInCategory.INVALID : (BuiltInCategory)opening.Category.Id.IntegerValue;
        }

        /// <summary>
        /// A shaft-like opening whose header is laid like a skylight's moves vertically with the
        /// header.
        /// </summary>
        public bool IsHeaderShaftLikeAndMoveVertically()
        {
            return OpeningInfo?.IsShaftLikeOpening == true && OpeningHeader?.IsSkylightLike == true;
        }

        /// <summary>
        /// A shaft-like opening whose sill is laid like a skylight's moves vertically with the sill.
        /// </summary>
        public bool IsSillShaftLikeAndMoveVertically()
        {
            return OpeningInfo?.IsShaftLikeOpening == true && OpeningSill?.IsSkylightLike == true;
        }

        /// <summary>
        /// How far the header stands above the opening; for a joined opening the offset of its
        /// opening when asked for the opening itself.
        /// </summary>
        public double GetTopOffset(bool ofThisOpening = false)
        {
            return GetOffsetInfo(ofThisOpening)?.TopOffset ?? 0;
        }

        public double GetBottomOffset(bool ofThisOpening = false)
        {
            return GetOffsetInfo(ofThisOpening)?.BottomOffset ?? 0;
        }

        /// <summary>
        /// The width of the trimmer standing next to the opening on the side.
        /// </summary>
        public double GetMostInsideTrimmerElementsWidth(FrameSide side)
        {
            return GetWidth(GetTrimmerSegments(side).FirstOrDefault(VerticalFrameSegment.HasFramingBeams));
        }

        /// <summary>
        /// The width of the trimmer farthest from the opening on the side.
        /// </summary>
        public double GetMostOutsideTrimmerElementsWidth(FrameSide side)
        {
            return GetWidth(GetTrimmerSegments(side).LastOrDefault(VerticalFrameSegment.HasFramingBeams));
        }

        /// <summary>
        /// The member farthest from the opening on the side that passes the check: the outermost
        /// king stud, or the outermost trimmer when there are no kings.
        /// </summary>
        public FamilyInstance GetMostOutsideTrimmerOrKingStud(Document doc, FrameSide side, System.Func<FamilyInstance, bool> volumeCheck)
        {
            var segments = GetTrimmerSegments(side).Concat(GetKingSegments(side)).ToList();
            for (int i = segments.Count - 1; i >= 0; i--)
            {
                FamilyInstance beam = segments[i].GetAllBeams(doc).LastOrDefault(x => volumeCheck == null || volumeCheck(x));
                if (beam != null)
                {
                    return beam;
                }
            }

            return null;
        }

        /// <summary>
        /// The opening's kings with their custom join types.
        /// </summary>
        public CustomJoinKingStudManager GetCustomKingManager(Document doc, TotalFrame frame)
        {
            return new CustomJoinKingStudManager(KingStudsManager, OpeningSettings?.CustomKingType, doc, frame);
        }

        /// <summary>
        /// How far blocking that passes the opening's side goes out past the trimmers: to the
        /// middle of the innermost king, or of the outermost one; width gets that king's width.
        /// </summary>
        public double GetKingPassTrough(Document doc, FrameSide side, out double width, bool connectToInternalKing, TotalFrame frame)
        {
            return GetKingPassTrough(GetCustomKingManager(doc, frame), side, doc, out width, connectToInternalKing);
        }

        public static double GetKingPassTrough(CustomJoinKingStudManager kingManager, FrameSide side, Document doc, out double width, bool connectToInternalKing)
        {
            width = 0;
            if (kingManager == null || !kingManager.HasCount(side))
            {
                return 0;
            }

            if (connectToInternalKing)
            {
                width = kingManager.GetFirstItemDimension(side);
                return width / 2d;
            }

            width = kingManager.GetLastItemDimension(side);
            return kingManager.GetOffsetWidth(side) - width / 2d;
        }

        /// <summary>
        /// The opening's settings as they are now, as an opening configuration of the name.
        /// </summary>
        public FrameInfoOpeningConfig MapToConfig(string configurationName)
        {
            var config = Serializer.CloneObjectByXmlSerialization(ExportSettingsFromOpening.Export(this) as FrameInfoOpeningConfig);
            if (config != null)
            {
                config.ConfigurationName = configurationName;
            }

            return config;
        }

        /// <summary>
        /// Takes the settings and lays their offsets, header, sill and trimmer types and cripple
        /// placement on the opening's members, the way Export reads them back.
        /// </summary>
        public void InitOpening(TotalFrame frame, DefaultOpeningFrameInfoBase settings, Document doc)
        {
            if (settings == null)
            {
                return;
            }

            OpeningSettings = settings;
            if (OpeningInfo != null && settings.OffsetInfo != null)
            {
                OpeningInfo.OffsetInfo = settings.OffsetInfo;
            }

            // An opening new to the frame gets its header and sill here, so they are framed as the
            // settings say.
            OpeningHeader ??= new OpeningHeader();
            OpeningHeader.HeaderType = settings.HeaderType;
            OpeningHeader.IsSkylightLike = settings.HeaderIsSkylightLike;
            OpeningHeader.RotateBySlope = settings.HeaderRotateBySlope;

            if (TopSupportHeader != null)
            {
                TopSupportHeader.HeaderType = settings.TopSupportHeaderType;
            }

            OpeningSill ??= new OpeningSill();
            OpeningSill.SillType = settings.SillType;
            OpeningSill.IsSkylightLike = settings.SillIsSkylightLike;
            OpeningSill.RotateBySlope = settings.SillRotateBySlope;

            if (TrimmerStudsManager != null)
            {
                TrimmerStudsManager.CustomTrimmerType = settings.CustomTrimmerType;
            }

            // Cripples stand above the header and below the sill where the settings give them a
            // block of members.
            if (settings.TopCrippleBlock?.Settings != null && settings.TopCrippleBlock.CustomConnection != null)
            {
                TopCrippleStudsManager ??= new CrippleStudManager();
                TopCrippleStudsManager.SetTopCrippleSettings(settings.TopCrippleBlock.Settings);
            }

            if (settings.BottomCrippleBlock?.Settings != null && settings.BottomCrippleBlock.CustomConnection != null)
            {
                BottomCrippleStudsManager ??= new CrippleStudManager();
                BottomCrippleStudsManager.SetBottomCrippleSettings(settings.BottomCrippleBlock.Settings);
            }
        }

        /// <summary>
        /// Brings what the opening knows of itself up to date with the model: the frame's
        /// directions, its profile in the frame, its location and the side of the host it cuts
        /// out, if any; with applySettings its settings are laid on its members again.
        /// </summary>
        public void UpdateInfo(Document doc, TotalFrame frame, HostObjectProfileInLayer frameHostProfile, ProfileCurveModel profileOfOpening, bool applySettings)
        {
            OpeningInfo ??= new FrameOpeningInfo();
            OpeningInfo.FrameVectors = frame.CommonWallFrameInfo?.FrameV ?? OpeningInfo.FrameVectors;
            OpeningInfo.ProfileOfOpening = profileOfOpening ?? OpeningInfo.ProfileOfOpening;
            if (OpeningInfo.GetOpening(doc)?.Location is LocationPoint location)
            {
                OpeningInfo.LocationPoint = new EltaTo.Revit.Extentions.Serialization.XYZ(location.Point);
            }

            OpeningInfo.CutOutSide = GetCutOutSide(frameHostProfile, OpeningInfo.ProfileOfOpening, OpeningInfo.FrameVectors?.LeftToRight);
            if (applySettings && OpeningSettings != null)
            {
                InitOpening(frame, OpeningSettings, doc);
            }
        }

        /// <summary>
        /// The side of the host's profile the opening's profile reaches, so the opening cuts the
        /// host out from that side; undefined when it lies inside the profile.
        /// </summary>
        private static FrameSide GetCutOutSide(HostObjectProfileInLayer frameHostProfile, ProfileCurveModel profileOfOpening, XYZ leftToRight)
        {
            var hostPoints = (frameHostProfile?.Profile?.Cast<Curve>() ?? Enumerable.Empty<Curve>()).SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            var openingPoints = (profileOfOpening?.AllCurves ?? new List<Curve>()).SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            if (leftToRight == null || hostPoints.Count == 0 || openingPoints.Count == 0)
            {
                return FrameSide.Undefined;
            }

            const double tolerance = 1e-6;
            if (openingPoints.Min(x => x.DotProduct(leftToRight)) <= hostPoints.Min(x => x.DotProduct(leftToRight)) + tolerance)
            {
                return FrameSide.Left;
            }

            return openingPoints.Max(x => x.DotProduct(leftToRight)) >= hostPoints.Max(x => x.DotProduct(leftToRight)) - tolerance
                ? FrameSide.Right
                : FrameSide.Undefined;
        }

        private OpeningOffsets GetOffsetInfo(bool ofThisOpening)
        {
            if (!ofThisOpening && IsJoinedOpening())
            {
                return JoinedOpening.GetMostLeftOpening()?.OpeningInfo?.OffsetInfo ?? OpeningInfo?.OffsetInfo;
            }

            return OpeningInfo?.OffsetInfo;
        }

        private IEnumerable<VerticalFrameSegment> GetKingSegments(FrameSide side)
        {
            var result = new List<VerticalFrameSegment>();
            if (side != FrameSide.Right)
            {
                result.AddRange(KingStudsManager?.LeftStuds?.Segments ?? new List<VerticalFrameSegment>());
            }

            if (side != FrameSide.Left)
            {
                result.AddRange(KingStudsManager?.RightStuds?.Segments ?? new List<VerticalFrameSegment>());
            }

            return result.Where(x => x != null);
        }

        private IEnumerable<VerticalFrameSegment> GetTrimmerSegments(FrameSide side)
        {
            var segments = side == FrameSide.Right ? TrimmerStudsManager?.GetRightSegments() : TrimmerStudsManager?.GetLeftSegments();
            return (segments ?? new List<VerticalFrameSegment>()).Where(x => x != null);
        }

        private static double GetWidth(VerticalFrameSegment segment)
        {
            Document doc = GLOBAL_SETTINGS.DocumentStatic;
            FamilyInstance beam = segment?.GetAllBeams(doc).FirstOrDefault();
            return beam == null ? 0 : FramingBeamUtils.GetB(beam);
        }

        private static bool HasSlopedSegments(OpeningHeaderFrame frame, FrameVectors fv)
        {
            return frame?.GetAllSegments().Any(x =>
            {
                Curve curve = x?.ProfileCurve?.GetCurve();
                return curve != null && !VectorUtils.IsVectorsEqualAnySideByPointCompare(VectorUtils.GetVectorOfCurve(curve), fv.LeftToRight.Normalize(), 1e-6);
            }) == true;
        }

        private static List<FamilyInstance> GetBeams(IEnumerable<VerticalFrameSegment> segments, Document doc)
        {
            return (segments ?? new List<VerticalFrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        private static List<FamilyInstance> GetBraceBeams(List<FramingBeam> framingBeams, Document doc)
        {
            return (framingBeams ?? new List<FramingBeam>())
                .Select(x => x?.GetBraceGroup())
                .Where(x => x != null)
                .SelectMany(x => x.GetAllBeams(doc))
                .OfType<FamilyInstance>()
                .ToList();
        }

        private static List<FamilyInstance> Filter(IEnumerable<FamilyInstance> beams, bool onlyNonZeroVolume)
        {
            return (beams ?? new List<FamilyInstance>()).Where(x => x != null && (!onlyNonZeroVolume || VolumeUtils.IsNonZeroVolume(x))).ToList();
        }
    }
}

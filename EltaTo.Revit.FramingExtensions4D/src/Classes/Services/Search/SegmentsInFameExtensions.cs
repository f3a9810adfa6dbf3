/*
 * Answers, for a TotalFrame, which segment a Revit beam or segment id belongs to and what kind
 * that segment is. GetSegmentsWithStudType gathers every segment the frame owns into one list,
 * each tagged with a StudType. The private Find walks that list in order and stops at the first
 * segment whose own UID matches or whose beam manager holds the beam. Most public searches are
 * Find with a fixed set of accepted kinds. A few search a single collection directly, and brace
 * groups, openings and copied or added external elements are looked up outside the list. The list
 * is rebuilt on every call, and nothing is cached between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// Finds the segment of a frame that a beam belongs to. A segment is found by its own id or
    /// by the unique id of one of its beams, and each search knows the kind (StudType) of the
    /// segment it found.
    /// </summary>
    public static class SegmentsInFameExtensions
    {
        /// <summary>
        /// These are the plate kinds used by SearchAnyPlateSegmentByBeamUid. The match is cast with
        /// as, so a match of another segment class comes back as null.
        /// </summary>
        private static readonly StudType[] PlateTypes = { StudType.TopStud, StudType.BottomStud, StudType.TopCover, StudType.BottomPad };

        /// <summary>
        /// These are the nogging kinds used by FindNoggingsByBeamUid, including CutOpeningStud and
        /// the two vertical nogging kinds. The result is cast to HorizontalFrameSegment with as, so
        /// a match of another class comes back as null.
        /// </summary>
        private static readonly StudType[] NoggingTypes = { StudType.NoggingStud, StudType.VerticalNoggingStud, StudType.CutOpeningStud, StudType.VerticalFreeNoggingStud };

        /// <summary>
        /// These are the kinds FindAnyHorizontalStudByBeamUid accepts. BracingStud,
        /// AdditionalVerticalBlock and all vertical kinds, vertical noggings included, are left
        /// out.
        /// </summary>
        private static readonly StudType[] HorizontalTypes =
        {
            StudType.TopStud, StudType.BottomStud, StudType.TopCover, StudType.BottomPad, StudType.NoggingStud, StudType.CutOpeningStud,
            StudType.HeaderStud, StudType.TopSupportHeaderStud, StudType.SillStud, StudType.HorAdditionalElementStud
        };

        /// <summary>
        /// These are the kinds FindVerticalSegmentByBeamUid accepts. Both vertical nogging kinds
        /// are here but not in HorizontalTypes, and BracingStud and AdditionalVerticalBlock are in
        /// neither set.
        /// </summary>
        private static readonly StudType[] VerticalTypes =
        {
            StudType.VerticalStud, StudType.WallEndStud, StudType.TJoinStud, StudType.RidgeStud, StudType.KingStud, StudType.TrimmerStud,
            StudType.TopTrimmerStud, StudType.BottomTrimmerStud, StudType.TopCrippleStud, StudType.BottomCripleStud,
            StudType.VerticalNoggingStud, StudType.VerticalFreeNoggingStud, StudType.VerAdditionalElementStud, StudType.VerAdditionalElementSupportStud
        };

        /// <summary>
        /// True when the segment has the id or holds a beam with it.
        /// </summary>
        public static bool IsSegmentOrBeam(this VerticalFrameSegment segment, string uid)
        {
            if (segment == null || string.IsNullOrEmpty(uid))
            {
                return false;
            }

            // The UID test runs first, so a segment id matches even when the segment has no
            // profile curve. A missing curve or beam manager gives false instead of an exception.
            return segment.UID == uid || segment.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(uid) == true;
        }

        /// <summary>
        /// Every segment of the frame with its kind, in the order the searches try them.
        /// </summary>
        public static IEnumerable<KeyValuePair<VerticalFrameSegment, StudType>> GetSegmentsWithStudType(this TotalFrame frame)
        {
            // The order of the Add calls matters because Find returns the first hit. If one beam
            // appears in two collections, the kind added earlier here wins: studs come before
            // plates, plates before opening members, and opening members before noggings, braces
            // and additional elements.
            var result = new List<KeyValuePair<VerticalFrameSegment, StudType>>();

            // This local helper skips null collections and drops null items, so a missing manager
            // or node simply adds nothing.
            void Add<T>(IEnumerable<T> segments, StudType studType) where T : VerticalFrameSegment
            {
                if (segments != null)
                {
                    result.AddRange(segments.Where(x => x != null).Select(x => new KeyValuePair<VerticalFrameSegment, StudType>(x, studType)));
                }
            }

            Add(frame.GetStudSegments(false), StudType.VerticalStud);
            Add(frame.SideSegments, StudType.WallEndStud);
            Add(frame.TJoinsManger?.TJoins?.Select(x => x?.CenterSegment), StudType.TJoinStud);
            // The middle stud and the ridges of the top and bottom profile nodes are all tagged
            // RidgeStud. FindVerticalSegmentByBeamUid tells the middle stud apart by comparing the
            // segment with MiddleStudManager.Segment.
            Add(new[] { frame.MiddleStudManager?.Segment }, StudType.RidgeStud);
            Add(frame.TopProfileNodes?.Select(x => x?.Ridge), StudType.RidgeStud);
            Add(frame.BottomProfileNodes?.Select(x => x?.Ridge), StudType.RidgeStud);
            Add(frame.GetTopPlateSegments(), StudType.TopStud);
            Add(frame.GetBottomPlateSegments(true), StudType.BottomStud);
            Add(frame.GetTopCoverPlateSegments(), StudType.TopCover);
            Add(frame.GetBottomPadSegments(), StudType.BottomPad);
            // Members of each opening are tagged by the manager they come from. Header and sill
            // segments come both from the single header or sill object (its top and bottom
            // segment) and from HeaderFrame or SillFrame, each under one kind.
            foreach (var opening in frame.FrameOpenings ?? new List<FrameOpening>())
            {
                Add(opening.KingStudsManager?.GetLeftSegments(), StudType.KingStud);
                Add(opening.KingStudsManager?.GetRightSegments(), StudType.KingStud);
                Add(opening.TrimmerStudsManager?.GetAllSegments(), StudType.TrimmerStud);
                Add(opening.TopTrimmerStudsManager?.GetAllSegments(), StudType.TopTrimmerStud);
                Add(opening.BottomTrimmerStudsManager?.GetAllSegments(), StudType.BottomTrimmerStud);
                Add(opening.TopCrippleStudsManager?.GetAllSegments(), StudType.TopCrippleStud);
                Add(opening.BottomCrippleStudsManager?.GetAllSegments(), StudType.BottomCripleStud);
                // The top and bottom segments go into an array, and whichever is null is dropped
                // by the helper.
                Add(new[] { opening.OpeningHeader?.TopSegment, opening.OpeningHeader?.BottomSegment }, StudType.HeaderStud);
                Add(new[] { opening.TopSupportHeader?.TopSegment, opening.TopSupportHeader?.BottomSegment }, StudType.TopSupportHeaderStud);
                Add(new[] { opening.OpeningSill?.TopSegment, opening.OpeningSill?.BottomSegment }, StudType.SillStud);
                Add(opening.HeaderFrame?.GetAllSegments(), StudType.HeaderStud);
                Add(opening.SillFrame?.GetAllSegments(), StudType.SillStud);
                // A joined opening also adds members from its join: left kings only from the left
                // manager, right kings only from the right manager, both trimmer managers, top
                // trimmers and top cripples.
                if (opening.IsJoinedOpening() && opening.JoinedOpening != null)
                {
                    Add(opening.JoinedOpening.LeftKingManager?.KingStudManager?.GetLeftSegments(), StudType.KingStud);
                    Add(opening.JoinedOpening.RightKingManager?.KingStudManager?.GetRightSegments(), StudType.KingStud);
                    Add(opening.JoinedOpening.LeftTrimmerManager?.GetAllSegments(), StudType.TrimmerStud);
                    Add(opening.JoinedOpening.RightTrimmerManager?.GetAllSegments(), StudType.TrimmerStud);
                    Add(opening.JoinedOpening.GetAllTopTrimmerSegments(), StudType.TopTrimmerStud);
                    Add(opening.JoinedOpening.GetAllTopCrippleSegments(), StudType.TopCrippleStud);
                }
            }

            // Null managers are skipped, and the segments of all remaining managers are flattened
            // into one run for that kind.
            Add(frame.NoggingManagers?.Managers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()), StudType.NoggingStud);
            Add(frame.VerticalNoggingManagers?.Managers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()), StudType.VerticalNoggingStud);
            Add(frame.CutOpeningNoggingManagers?.Managers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()), StudType.CutOpeningStud);
            Add(frame.VerticalFreeNoggingManager?.GetAllSegments(), StudType.VerticalFreeNoggingStud);
            // Only braces go into this list. Brace groups are searched separately by
            // FindBracingGroupSegmentByBeamUid, so a beam found only there has no kind here.
            Add(frame.BracingManager?.Braces, StudType.BracingStud);
            var additional = frame.AdditionalElementsManager;
            if (additional != null)
            {
                // Created segments are cast with as. A created segment that is not a
                // VerticalFrameSegment becomes null and is dropped, so it can never be found
                // through this list.
                Add(additional.GetAllHorizontal().Select(x => x?.CreatedSegment as VerticalFrameSegment), StudType.HorAdditionalElementStud);
                Add(additional.Vertical?.Select(x => x?.CreatedSegment as VerticalFrameSegment), StudType.VerAdditionalElementStud);
                Add(additional.VerticalSupportStuds?.Select(x => x?.CreatedSegment as VerticalFrameSegment), StudType.VerAdditionalElementSupportStud);
                Add(additional.AdditionalVerticalBlocksManager?.Blocks?.Select(x => x?.CreatedSegment), StudType.AdditionalVerticalBlock);
            }

            return result;
        }

        /// <summary>
        /// A null studTypes accepts every kind. On any miss, including a null frame or an empty
        /// uid, the segment is null and studType is INVALID.
        /// </summary>
        private static VerticalFrameSegment Find(TotalFrame frame, string uid, ICollection<StudType> studTypes, out StudType studType)
        {
            studType = StudType.INVALID;
            if (frame == null || string.IsNullOrEmpty(uid))
            {
                return null;
            }

            // The first match wins. For example, if a beam id is held by both a stud segment and a
            // top plate segment, Find without kinds returns the stud with VerticalStud. Find with
            // PlateTypes skips the stud and returns the plate with TopStud.
            foreach (var item in frame.GetSegmentsWithStudType())
            {
                if ((studTypes == null || studTypes.Contains(item.Value)) && item.Key.IsSegmentOrBeam(uid))
                {
                    studType = item.Value;
                    return item.Key;
                }
            }

            return null;
        }

        public static VerticalFrameSegment FindAnySegmentByBeamUid(this TotalFrame frame, string uid)
        {
            return FindAnySegmentByBeamUid(frame, uid, out _);
        }

        /// <summary>
        /// The segment of any kind that the beam (or segment id) belongs to.
        /// </summary>
        public static VerticalFrameSegment FindAnySegmentByBeamUid(this TotalFrame frame, string uid, out StudType studType)
        {
            return Find(frame, uid, null, out studType);
        }

        public static bool ContainsElement(this TotalFrame frame, string uid)
        {
            // The four lookups run in order: the tagged list, brace groups, copied external
            // elements, then added external elements. A null ExternalAdditionalFrameElements
            // passes a null repository, which returns null, so that lookup simply counts as a
            // miss.
            return frame.FindAnySegmentByBeamUid(uid) != null
                   || frame.FindBracingGroupSegmentByBeamUid(uid) != null
                   || frame.FindExternalFreeStudSegmentByBeamUid(uid, frame.ExternalAdditionalFrameElements?.CopiedFrameElements) != null
                   || frame.FindExternalFreeStudSegmentByBeamUid(uid, frame.ExternalAdditionalFrameElements?.AddedExternalFrameElements) != null;
        }

        /// <summary>
        /// The kind of the element in the frame, INVALID when the frame does not hold it.
        /// </summary>
        public static StudType GetStudTypeOfElement(this TotalFrame frame, Element element)
        {
            // A null element passes a null uid, which Find turns into INVALID. Elements found only
            // in a brace group or an external repository also give INVALID, because Find does not
            // search those.
            frame.FindAnySegmentByBeamUid(element?.UniqueId, out var studType);
            return studType;
        }

        /// <summary>
        /// A horizontal member (plate, nogging, header, sill or additional horizontal element)
        /// or an element added to the frame from outside.
        /// </summary>
        public static VerticalFrameSegment FindAnyHorizontalStudByBeamUid(this TotalFrame frame, string uid, out StudType studType)
        {
            // The tagged list is searched first. Only on a miss are external elements checked, and
            // only AddedExternalFrameElements, not the copied ones; a hit there sets the kind to
            // AddedExternalFreeFrameElement. A miss in both returns null with INVALID.
            var segment = Find(frame, uid, HorizontalTypes, out studType);
            if (segment == null)
            {
                segment = frame.FindExternalFreeStudSegmentByBeamUid(uid, frame.ExternalAdditionalFrameElements?.AddedExternalFrameElements);
                if (segment != null)
                {
                    studType = StudType.AddedExternalFreeFrameElement;
                }
            }

            return segment;
        }

        public static VerticalFrameSegment FindAnyHorizontalStudByBeamUid(this TotalFrame frame, string uid, Document doc)
        {
            return frame.FindAnyHorizontalStudByBeamUid(uid, out _);
        }

        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            return frame.FindVerticalSegmentByBeamUid(uid, out _, out _);
        }

        /// <summary>
        /// A vertical member and the connection it is framed with: the stud block for studs, the
        /// T connection for T joins, the middle stud block for the middle stud.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string uid, out StudType studType, out CustomConnectionBase customConnection)
        {
            // customConnection stays null for every kind not handled below, and for a ridge stud
            // that is not the middle stud.
            customConnection = null;
            var segment = Find(frame, uid, VerticalTypes, out studType);
            if (segment == null)
            {
                return null;
            }

            switch (studType)
            {
                case StudType.VerticalStud:
                    // All regular studs share the frame's single stud block.
                    customConnection = frame.GetStudBlock();
                    break;
                case StudType.TJoinStud:
                    // The connection comes from the T join whose CenterSegment is the segment just
                    // found. If there is no such join or no config, the result is null.
                    customConnection = frame.TJoinsManger?.TJoins?.FirstOrDefault(x => x?.CenterSegment == segment)?.ConnectionConfig?.CustomConnection;
                    break;
                case StudType.RidgeStud:
                    // Profile node ridges are also tagged RidgeStud, but only the middle stud gets
                    // the middle stud ridge block.
                    if (segment == frame.MiddleStudManager?.Segment)
                    {
                        customConnection = frame.DefaultFrameInfo?.RidgeSettings?.MiddleStudRidge?.Block;
                    }

                    break;
            }

            return segment;
        }

        public static VerticalFrameSegment SearchVerticalStud(this TotalFrame frame, string uid)
        {
            // Because kinds outside the array are skipped, a stud is still found even when its
            // beam also matches a segment of another kind listed earlier.
            return Find(frame, uid, new[] { StudType.VerticalStud }, out _);
        }

        public static VerticalFrameSegment SearchBottomCrippleStuds(this TotalFrame frame, string uid)
        {
            return Find(frame, uid, new[] { StudType.BottomCripleStud }, out _);
        }

        public static VerticalFrameSegment SearchTopCrippleStuds(this TotalFrame frame, string uid)
        {
            return Find(frame, uid, new[] { StudType.TopCrippleStud }, out _);
        }

        public static VerticalFrameSegment SearchVerticalNoggingsByBeamUid(this TotalFrame frame, string uid)
        {
            return Find(frame, uid, new[] { StudType.VerticalNoggingStud, StudType.VerticalFreeNoggingStud }, out _);
        }

        public static VerticalFrameSegment SearchTopRidgeStudsByBeamUid(this TotalFrame frame, string uid)
        {
            // Searches only the ridges of the top profile nodes, not the full list. A null ridge
            // goes to IsSegmentOrBeam, which returns false for it, and a null frame or node list
            // gives null.
            return frame?.TopProfileNodes?.Select(x => x?.Ridge).FirstOrDefault(x => x.IsSegmentOrBeam(uid));
        }

        public static VerticalFrameSegment SearchBottomRidgeStudsByBeamUid(this TotalFrame frame, string uid)
        {
            return frame?.BottomProfileNodes?.Select(x => x?.Ridge).FirstOrDefault(x => x.IsSegmentOrBeam(uid));
        }

        public static VerticalFrameSegment SearchAdditionalVerticalSupportStud(this TotalFrame frame, string uid)
        {
            return Find(frame, uid, new[] { StudType.VerAdditionalElementSupportStud }, out _);
        }

        /// <summary>
        /// The additional vertical element (or support stud) whose segment holds the beam.
        /// </summary>
        public static AdditionalVerticalCreateData SearchAdditionalVerticalStudCreateData(this TotalFrame frame, string uid)
        {
            // Returns the create data, not the segment. Vertical entries are tried before support
            // studs, and a missing list counts as empty.
            var manager = frame?.AdditionalElementsManager;
            if (manager == null)
            {
                return null;
            }

            // Concat compiles only because the support stud data type converts to
            // AdditionalVerticalCreateData, so both lists are searched as one sequence.
            return (manager.Vertical ?? new List<AdditionalVerticalCreateData>())
                .Concat(manager.VerticalSupportStuds ?? new List<AdditionalVerticalAdditionalStudCreateData>())
                .FirstOrDefault(x => (x?.CreatedSegment as VerticalFrameSegment).IsSegmentOrBeam(uid));
        }

        public static HorizontalFrameSegment FindNoggingsByBeamUid(this TotalFrame frame, string uid)
        {
            return Find(frame, uid, NoggingTypes, out _) as HorizontalFrameSegment;
        }

        public static ProfileSegment SearchAnyPlateSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            return Find(frame, uid, PlateTypes, out _) as ProfileSegment;
        }

        public static ProfileSegment FindTopProfileSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            // Searches the top plate segments directly instead of going through Find, so segments
            // of other kinds are never considered.
            return frame?.GetTopPlateSegments().FirstOrDefault(x => x.IsSegmentOrBeam(uid));
        }

        public static ProfileSegment FindBottomProfileSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            return frame?.GetBottomPlateSegments(true).FirstOrDefault(x => x.IsSegmentOrBeam(uid));
        }

        /// <summary>
        /// A segment of the top cover, the plates laid over the top plates.
        /// </summary>
        public static ProfileSegment FindTopPadSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            return frame?.GetTopCoverPlateSegments().FirstOrDefault(x => x.IsSegmentOrBeam(uid));
        }

        public static ProfileSegment FindBottomPadSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            return frame?.GetBottomPadSegments().FirstOrDefault(x => x.IsSegmentOrBeam(uid));
        }

        /// <summary>
        /// The top plate segment with the given segment id.
        /// </summary>
        public static TopProfileSegment FindTopProfileSegment(this TotalFrame frame, string segmentUid)
        {
            if (frame == null || string.IsNullOrEmpty(segmentUid))
            {
                return null;
            }

            // Matches only the segment's own UID, not its beams. The left group is searched before
            // the right, and a missing group counts as empty.
            return (frame.TopLeftProfileSegmentGroup?.Segments ?? new List<TopProfileSegment>())
                .Concat(frame.TopRightProfileSegmentGroup?.Segments ?? new List<TopProfileSegment>())
                .FirstOrDefault(x => x?.UID == segmentUid);
        }

        public static BottomProfileSegment FindBottomProfileSegment(this TotalFrame frame, string segmentUid)
        {
            if (frame == null || string.IsNullOrEmpty(segmentUid))
            {
                return null;
            }

            // This works the same way as FindTopProfileSegment, with the bottom left group
            // searched before the bottom right.
            return (frame.BottomLeftProfileSegmentGroup?.Segments ?? new List<BottomProfileSegment>())
                .Concat(frame.BottomRightProfileSegmentGroup?.Segments ?? new List<BottomProfileSegment>())
                .FirstOrDefault(x => x?.UID == segmentUid);
        }

        /// <summary>
        /// Id of the top plate segment that follows the given one from left to right, or null at
        /// the last segment.
        /// </summary>
        public static string SearchNextTopProfileSegment(this TotalFrame frame, string segmentUid)
        {
            return GetNeighbourUid(frame?.GetTopPlateSegments(false), segmentUid);
        }

        public static string SearchNextBottomProfileSegment(this TotalFrame frame, string segmentUid)
        {
            return GetNeighbourUid(frame?.GetBottomPlateSegments(false), segmentUid);
        }

        /// <summary>
        /// Example: for segments with UIDs A, B, C, asking for B gives C. Asking for C gives null
        /// because there is no wrap-around, and an unknown UID also gives null.
        /// </summary>
        private static string GetNeighbourUid(List<ProfileSegment> segments, string segmentUid)
        {
            if (segments == null || string.IsNullOrEmpty(segmentUid))
            {
                return null;
            }

            var index = segments.FindIndex(x => x.UID == segmentUid);
            return index >= 0 && index + 1 < segments.Count ? segments[index + 1].UID : null;
        }

        public static DiagonalFrameSegment FindBracingSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            if (frame?.BracingManager == null || string.IsNullOrEmpty(uid))
            {
                return null;
            }

            // This goes to the bracing manager directly instead of the tagged list, so no kind is
            // reported.
            return frame.BracingManager.GetBraceByBeamUid(uid);
        }

        /// <summary>
        /// The brace group one of whose items holds the beam.
        /// </summary>
        public static BraceGroup FindBracingGroupSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            if (frame?.BracingGroupManager?.Groups == null || string.IsNullOrEmpty(uid))
            {
                return null;
            }

            // Each item of each group is tested with IsSegmentOrBeam. Null groups and null item
            // lists are skipped, and null items test false.
            return frame.BracingGroupManager.Groups.FirstOrDefault(x => x?.Items?.Any(y => y.IsSegmentOrBeam(uid)) == true);
        }

        /// <summary>
        /// The segment of a frame element copied onto the frame or added to it from outside.
        /// </summary>
        public static VerticalFrameSegment FindExternalFreeStudSegmentByBeamUid(this TotalFrame frame, string uid, CopiedFrameElementsRepository repository)
        {
            if (repository == null || string.IsNullOrEmpty(uid))
            {
                return null;
            }

            // The repository's own Find decides what counts as a match for the uid.
            return repository.Find(uid);
        }

        /// <summary>
        /// The opening with the given id, or the opening one of whose members holds the beam.
        /// </summary>
        public static FrameOpening SearchOpening(this TotalFrame frame, string uid)
        {
            if (frame?.FrameOpenings == null || string.IsNullOrEmpty(uid))
            {
                return null;
            }

            // For each opening, its own OpeningUID is compared before the openings in its join. An
            // opening earlier in FrameOpenings therefore wins over a joined opening found further
            // on.
            foreach (var opening in frame.FrameOpenings)
            {
                if (opening.OpeningInfo?.OpeningUID == uid)
                {
                    return opening;
                }

                if (opening.IsJoinedOpening() && opening.JoinedOpening?.OpeningsInJoin != null)
                {
                    var joined = opening.JoinedOpening.OpeningsInJoin.FirstOrDefault(x => x.OpeningInfo?.OpeningUID == uid);
                    if (joined != null)
                    {
                        return joined;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The opening with the given id in the frame stored on the host, when the frame given
        /// does not hold it.
        /// </summary>
        public static FrameOpening SearchOpening(this TotalFrame frame, string uid, FramingHost frameHost)
        {
            // The given frame is searched first; it may be null, which the single-argument
            // SearchOpening handles by returning null. Only on a miss are the frames read from the
            // host searched, in the order GetTotalFramesFromElement returns them, and the first
            // hit wins.
            var opening = frame.SearchOpening(uid);
            if (opening != null || frameHost == null)
            {
                return opening;
            }

            return TotalFrameUtils.GetTotalFramesFromElement(frameHost).Select(x => x.SearchOpening(uid)).FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// Number of the beam among the beams of its segment ("0" for the first), or an empty text
        /// when the frame does not hold the beam.
        /// </summary>
        public static string GetBeamNumberInSegment(this TotalFrame frame, string beamUid, Document doc)
        {
            // The index is found by loading each beam from the document and comparing UniqueIds. A
            // beam that cannot be loaded still counts in the numbering. For example, with beams X,
            // Y, Z and beamUid equal to Z, the result is "2". If the uid matched only the
            // segment's own UID, no beam is equal and the result is an empty text.
            var segment = frame.FindAnySegmentByBeamUid(beamUid);
            var beams = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
            if (beams == null)
            {
                return string.Empty;
            }

            for (int i = 0; i < beams.Count; i++)
            {
                if (beams[i]?.GetBeam(doc)?.UniqueId == beamUid)
                {
                    return i.ToString();
                }
            }

            return string.Empty;
        }
    }
}

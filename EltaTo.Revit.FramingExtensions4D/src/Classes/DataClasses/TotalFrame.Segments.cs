/*
 * Gathers the frame's segments by kind (studs, plates, noggings, opening members, ridges and
 * additional elements) into flat lists, then turns them into the Revit FamilyInstance beams that
 * the document holds for them. The segment getters walk the frame's groups and managers, treat
 * missing containers as empty and drop null entries. GetBeams then asks each segment that has a
 * profile curve for its beams in the given document. The aggregate methods combine these lists
 * with beams that the opening, bracing, detail and additional-element managers return. No call
 * order is needed; only the top cover and bottom pad model getters write to the frame, by creating
 * an empty model when none is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The segments a frame holds, gathered by kind, and the beams the model holds for them.
    /// </summary>
    public partial class TotalFrame
    {
        /// <summary>
        /// The stud segments of the vertical segment groups; the middle stud counts as a stud
        /// unless left out.
        /// </summary>
        public List<VerticalFrameSegment> GetStudSegments(bool includeMiddleStud = true)
        {
            var result = new List<VerticalFrameSegment>();
            if (VerticalSegmentGroups != null)
            {
                // Groups that are null or have null Segments are skipped, and null segments inside
                // a group are dropped, so callers never see a null entry.
                result.AddRange(VerticalSegmentGroups.Where(x => x?.Segments != null).SelectMany(x => x.Segments).Where(x => x != null));
            }

            // The middle stud is appended after all group segments, so it is always last when
            // present.
            if (includeMiddleStud && MiddleStudManager?.Segment != null)
            {
                result.Add(MiddleStudManager.Segment);
            }

            return result;
        }

        /// <summary>
        /// The top plate segments from left to right; a segment that also runs uncut through an
        /// opening adds its uncut segment when asked.
        /// </summary>
        public List<ProfileSegment> GetTopPlateSegments(bool includeUnCutSegments = true)
        {
            // Left group segments come before right group segments, and each uncut segment follows
            // the segment it belongs to.
            return GetProfileSegments(TopLeftProfileSegmentGroup?.Segments, TopRightProfileSegmentGroup?.Segments, includeUnCutSegments);
        }

        /// <summary>
        /// Unlike the top plates, callers must state whether uncut segments are included, because
        /// this parameter has no default.
        /// </summary>
        public List<ProfileSegment> GetBottomPlateSegments(bool includeUnCutSegments)
        {
            return GetProfileSegments(BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments, includeUnCutSegments);
        }

        public List<ProfileSegment> GetTopCoverPlateSegments()
        {
            // Cover and pad segments never contribute uncut segments, whatever the plates do.
            return GetProfileSegments(TopCover?.LeftSegmentGroup?.Segments, TopCover?.RightSegmentGroup?.Segments, false);
        }

        public List<ProfileSegment> GetBottomPadSegments()
        {
            return GetProfileSegments(BottomPad?.LeftSegmentGroup?.Segments, BottomPad?.RightSegmentGroup?.Segments, false);
        }

        /// <summary>
        /// Every plate segment: top and bottom plates, top cover and bottom pad.
        /// </summary>
        public List<ProfileSegment> GetAllPlateSegments()
        {
            // Both the top and bottom plates are taken with their uncut segments here; the cover
            // and pad follow without them.
            var result = GetTopPlateSegments();
            result.AddRange(GetBottomPlateSegments(true));
            result.AddRange(GetTopCoverPlateSegments());
            result.AddRange(GetBottomPadSegments());
            return result;
        }

        /// <summary>
        /// The generic parameter lets groups typed with a derived segment class be passed directly;
        /// the result is widened to ProfileSegment.
        /// </summary>
        private static List<ProfileSegment> GetProfileSegments<T>(IEnumerable<T> left, IEnumerable<T> right, bool includeUnCutSegments)
            where T : ProfileSegment
        {
            var result = new List<ProfileSegment>();
            // A null group counts as empty. Example: left [A, B with uncut U] and right [C] with
            // uncut segments on gives A, B, U, C; with them off it gives A, B, C.
            foreach (var segment in (left ?? Enumerable.Empty<T>()).Concat(right ?? Enumerable.Empty<T>()))
            {
                if (segment == null)
                {
                    continue;
                }

                result.Add(segment);
                // The uncut segment is placed directly after its own segment, so the pair stays
                // adjacent in the result.
                if (includeUnCutSegments && segment.UnCutSegment != null)
                {
                    result.Add(segment.UnCutSegment);
                }
            }

            return result;
        }

        /// <summary>
        /// Segments without a profile curve add no beams, so an unframed plate yields an empty list
        /// rather than an error.
        /// </summary>
        public List<FamilyInstance> GetAllTopPlateBeams(Document doc, bool includeUnCutSegments)
        {
            return GetBeams(GetTopPlateSegments(includeUnCutSegments), doc);
        }

        public List<FamilyInstance> GetAllBottomPlateBeams(Document doc, bool includeUnCutSegments)
        {
            return GetBeams(GetBottomPlateSegments(includeUnCutSegments), doc);
        }

        public List<FamilyInstance> GetAllTopCoverBeams(Document doc)
        {
            return GetBeams(GetTopCoverPlateSegments(), doc);
        }

        public List<FamilyInstance> GetAllBottomPadBeams(Document doc)
        {
            return GetBeams(GetBottomPadSegments(), doc);
        }

        /// <summary>
        /// The plates in rows: for every plate segment, row i holds the beams of the segment's
        /// i-th plate, counted from the host's edge inward.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopProfileBeamsInRows(Document doc)
        {
            // Uncut segments are left out, so only the cut plates make rows.
            return GetBeamsInRows(GetTopPlateSegments(false), doc);
        }

        public List<Tuple<int, List<List<FamilyInstance>>>> GetBottomProfileBeamsInRows(Document doc)
        {
            return GetBeamsInRows(GetBottomPlateSegments(false), doc);
        }

        /// <summary>
        /// Each tuple carries one row index and a single inner list holding one beam. Example: a
        /// segment with three framing beams that all resolve gives (0,[[b0]]), (1,[[b1]]),
        /// (2,[[b2]]).
        /// </summary>
        private static List<Tuple<int, List<List<FamilyInstance>>>> GetBeamsInRows(IEnumerable<ProfileSegment> segments, Document doc)
        {
            var result = new List<Tuple<int, List<List<FamilyInstance>>>>();
            // Segments are not null-checked here; the lists from GetProfileSegments already hold
            // no nulls.
            foreach (var segment in segments)
            {
                var framingBeams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                if (framingBeams == null)
                {
                    continue;
                }

                for (int row = 0; row < framingBeams.Count; row++)
                {
                    // A row whose beam does not resolve to a FamilyInstance is skipped but keeps
                    // its index, so the rows of one segment can have gaps, for example 0 and 2
                    // only.
                    if (framingBeams[row].GetBeam(doc) is FamilyInstance beam)
                    {
                        result.Add(new Tuple<int, List<List<FamilyInstance>>>(row,
                            new List<List<FamilyInstance>> { new List<FamilyInstance> { beam } }));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The top plates as they stand: their segment groups and profile nodes, for the updater
        /// to compare with the plates needed.
        /// </summary>
        public TopProfileModel GetCurrentTopPlatesProfileModel()
        {
            // A new model is built on each call from the frame's current groups and nodes, whereas
            // the cover and pad getters return the stored model itself.
            return new TopProfileModel
            {
                LeftSegmentGroup = TopLeftProfileSegmentGroup,
                RightSegmentGroup = TopRightProfileSegmentGroup,
                ProfileNodes = TopProfileNodes
            };
        }

        public BottomProfileModel GetCurrentBottomPlatesBottomProfileModel()
        {
            return new BottomProfileModel
            {
                LeftSegmentGroup = BottomLeftProfileSegmentGroup,
                RightSegmentGroup = BottomRightProfileSegmentGroup,
                ProfileNodes = BottomProfileNodes
            };
        }

        public TopProfileModel GetCurrentTopCoverProfileModel()
        {
            // An empty model is created and stored when none exists, so every later call and
            // caller works on the same stored instance.
            TopCover ??= new TopProfileModel();
            return TopCover;
        }

        public BottomProfileModel GetCurrentBottomPadProfileModel()
        {
            BottomPad ??= new BottomProfileModel();
            return BottomPad;
        }

        /// <summary>
        /// The nogging managers of the kinds asked for: horizontal, vertical, cut-opening and the
        /// free vertical one.
        /// </summary>
        public List<NoggingsManager> GetNoggingManagers(bool horizontal, bool vertical, bool cutOpening, bool verticalFree)
        {
            // Managers are appended in a fixed order: horizontal, vertical, cut-opening, then the
            // free vertical one.
            var result = new List<NoggingsManager>();
            if (horizontal && NoggingManagers?.Managers != null)
            {
                result.AddRange(NoggingManagers.Managers);
            }

            if (vertical && VerticalNoggingManagers?.Managers != null)
            {
                result.AddRange(VerticalNoggingManagers.Managers);
            }

            if (cutOpening && CutOpeningNoggingManagers?.Managers != null)
            {
                result.AddRange(CutOpeningNoggingManagers.Managers);
            }

            if (verticalFree && VerticalFreeNoggingManager != null)
            {
                result.Add(VerticalFreeNoggingManager);
            }

            // Null entries inside the manager lists are removed here, after all kinds have been
            // added.
            return result.Where(x => x != null).ToList();
        }

        /// <summary>
        /// The segments of the horizontal nogging managers, after the filter picks the managers.
        /// </summary>
        public List<HorizontalFrameSegment> GetAllNoggingSegments(Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null)
        {
            // Only the horizontal managers are considered; the other kinds never reach the filter.
            var managers = GetNoggingManagers(true, false, false, false);
            if (filterNoggingManagers != null)
            {
                // A filter that returns null is treated as removing every manager, giving an empty
                // segment list.
                managers = filterNoggingManagers(managers) ?? new List<NoggingsManager>();
            }

            return managers.SelectMany(x => x.GetAllSegments()).Where(x => x != null).ToList();
        }

        public List<FamilyInstance> GetHorizontalNoggingBeams(Document doc)
        {
            return GetBeams(GetAllNoggingSegments(), doc);
        }

        /// <summary>
        /// The cripple managers of every opening: top and bottom cripples of single openings and
        /// the top cripples of joined openings.
        /// </summary>
        public List<CrippleStudManager> GetAllCrippleManagers()
        {
            var result = new List<CrippleStudManager>();
            // A null opening list counts as no openings.
            foreach (var opening in FrameOpenings ?? new List<FrameOpening>())
            {
                result.Add(opening.TopCrippleStudsManager);
                result.Add(opening.BottomCrippleStudsManager);
                // Joined-opening top cripples are added only when the opening reports itself as
                // joined and the joined data has a cripple list.
                if (opening.IsJoinedOpening() && opening.JoinedOpening?.TopCrippleManagers != null)
                {
                    result.AddRange(opening.JoinedOpening.TopCrippleManagers);
                }
            }

            // Openings missing a top or bottom cripple manager contribute nothing for it, because
            // nulls are dropped at the end.
            return result.Where(x => x != null).ToList();
        }

        /// <summary>
        /// The vertical members beside the openings (kings and trimmers of each side) with the
        /// id of their opening and, for the members of a joined opening, the id of the joined
        /// opening.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string, string>> GetAllOpeningVerticalSegmentsWithOpeningUid()
        {
            var result = new List<Tuple<VerticalFrameSegment, string, string>>();
            foreach (var opening in FrameOpenings ?? new List<FrameOpening>())
            {
                // The local function is declared inside the loop, so it captures the current
                // opening and tags each segment with that opening's uid.
                void Add(IEnumerable<VerticalFrameSegment> segments, string joinedOpeningUid = null)
                {
                    if (segments == null)
                    {
                        return;
                    }

                    // The opening uid is null when the opening has no OpeningInfo; the joined uid
                    // is null for the opening's own members.
                    result.AddRange(segments.Where(x => x != null).Select(x => new Tuple<VerticalFrameSegment, string, string>(x, opening.OpeningInfo?.OpeningUID, joinedOpeningUid)));
                }

                Add(opening.KingStudsManager?.GetLeftSegments());
                Add(opening.KingStudsManager?.GetRightSegments());
                Add(opening.TrimmerStudsManager?.GetLeftSegments());
                Add(opening.TrimmerStudsManager?.GetRightSegments());
                // For a joined opening, only the left king manager's left segments and the right
                // king manager's right segments are taken, while both trimmer managers give all
                // their segments.
                if (opening.IsJoinedOpening() && opening.JoinedOpening != null)
                {
                    var joinedUid = opening.JoinedOpening.OpeningUid;
                    Add(opening.JoinedOpening.LeftKingManager?.KingStudManager?.GetLeftSegments(), joinedUid);
                    Add(opening.JoinedOpening.RightKingManager?.KingStudManager?.GetRightSegments(), joinedUid);
                    Add(opening.JoinedOpening.LeftTrimmerManager?.GetAllSegments(), joinedUid);
                    Add(opening.JoinedOpening.RightTrimmerManager?.GetAllSegments(), joinedUid);
                }
            }

            return result;
        }

        public List<OpeningHeader> GetAllOpeningHeaders()
        {
            // Each opening gives at most one header; openings without one are skipped, so the
            // count can be lower than the opening count.
            return (FrameOpenings ?? new List<FrameOpening>()).Select(x => x.OpeningHeader).Where(x => x != null).ToList();
        }

        public List<OpeningHeader> GetAllOpeningTopSupportHeaders()
        {
            return (FrameOpenings ?? new List<FrameOpening>()).Select(x => x.TopSupportHeader).Where(x => x != null).ToList();
        }

        public List<OpeningSill> GetAllOpeningSils()
        {
            return (FrameOpenings ?? new List<FrameOpening>()).Select(x => x.OpeningSill).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The plates framed along the sill edge of the openings.
        /// </summary>
        public List<OpeningHeaderFrame> GetAllOpeningSillFrames()
        {
            return (FrameOpenings ?? new List<FrameOpening>()).Select(x => x.SillFrame).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Ridge beams at the profile nodes of the kind asked for.
        /// </summary>
        public List<FamilyInstance> GetAllRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType)
        {
            // A null frame falls back to this frame, so callers can pass null to read their own
            // ridges.
            frame ??= this;
            var ridges = new List<VerticalFrameSegment>();
            // Bottom takes only bottom nodes and Top takes only top nodes; any other value, such
            // as Any, takes both.
            if (ridgeType != RidgeType.Bottom && frame.TopProfileNodes != null)
            {
                ridges.AddRange(frame.TopProfileNodes.Select(x => x?.Ridge).Where(x => x != null));
            }

            if (ridgeType != RidgeType.Top && frame.BottomProfileNodes != null)
            {
                ridges.AddRange(frame.BottomProfileNodes.Select(x => x?.Ridge).Where(x => x != null));
            }

            return GetBeams(ridges, doc);
        }

        /// <summary>
        /// Beams of the additional horizontal elements of the frame given (this one by default).
        /// </summary>
        public List<FamilyInstance> GetAdditionalHorizontalBeams(Document doc, TotalFrame frame = null)
        {
            frame ??= this;
            // A missing manager yields an empty list, so the result is empty rather than null.
            var horizontal = frame.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElement.AdditionalElementCreateData>();
            // Only elements that already have a created segment give beams; elements not yet
            // created are skipped.
            return horizontal.Where(x => x?.CreatedSegment != null)
                .SelectMany(x => x.CreatedSegment.GetAllBeams(doc)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Beams of every additional element: horizontal, vertical and vertical support studs.
        /// </summary>
        public List<FamilyInstance> GetAllAditionalElementsVerticalAndHorizontal(Document doc)
        {
            // This always reads this frame's horizontal elements, because no frame is passed to
            // the call.
            var result = GetAdditionalHorizontalBeams(doc);
            if (AdditionalElementsManager?.Vertical != null)
            {
                // The vertical elements and vertical support studs add their created beams after
                // the horizontal ones.
                result.AddRange(AdditionalElementsManager.Vertical.Where(x => x?.CreatedSegment != null).SelectMany(x => x.CreatedSegment.GetAllBeams(doc)));
            }

            if (AdditionalElementsManager?.VerticalSupportStuds != null)
            {
                result.AddRange(AdditionalElementsManager.VerticalSupportStuds.Where(x => x?.CreatedSegment != null).SelectMany(x => x.CreatedSegment.GetAllBeams(doc)));
            }

            return result.Where(x => x != null).ToList();
        }

        /// <summary>
        /// Every beam of the frame's own framing: plates, studs, frame ends, T joins, openings,
        /// ridges and noggings. createAllFamilyInstances adds the bracing, additional and external
        /// elements; includeDetails adds the details and holes.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc, bool createAllFamilyInstances = true, bool includeDetails = true)
        {
            // The plates come with their uncut segments, and the studs include the middle stud.
            var segments = new List<VerticalFrameSegment>();
            segments.AddRange(GetAllPlateSegments());
            segments.AddRange(GetStudSegments());
            segments.AddRange(SideSegments ?? new List<EndFrameSegment>());
            if (TJoinsManger?.TJoins != null)
            {
                // A T join without a center segment adds a null entry here; GetBeams drops it.
                segments.AddRange(TJoinsManger.TJoins.Select(x => x?.CenterSegment));
            }

            // All four nogging kinds are included here, unlike GetAllNoggingSegments, which takes
            // only the horizontal managers.
            segments.AddRange(GetNoggingManagers(true, true, true, true).SelectMany(x => x.GetAllSegments()));
            var result = GetBeams(segments, doc);
            result.AddRange(GetAllRidgeBeams(doc, this, RidgeType.Any));
            foreach (var opening in FrameOpenings ?? new List<FrameOpening>())
            {
                result.AddRange(opening.GetAllBeams(doc, false, false));
            }

            // The bracing, additional and external elements are added only on request.
            if (createAllFamilyInstances)
            {
                result.AddRange(BracingManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(BracingGroupManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(GetAllAditionalElementsVerticalAndHorizontal(doc));
                result.AddRange(ExternalAdditionalFrameElements?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            }

            if (includeDetails)
            {
                result.AddRange(VerticalHoleManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(DetailsOnHorizontalManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(DetailsOnStudsJoistsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
                result.AddRange(AdditionalDetailsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            }

            // Null and no-longer-valid instances are removed, and duplicates are collapsed by
            // element id, keeping the first. A beam returned both by a segment and by a manager
            // therefore appears once, in its first position.
            return result.Where(x => x != null && x.IsValidObject).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// Beams that noggings and bridging are cut against: studs, frame ends, T joins, opening
        /// members, ridges and additional vertical elements.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeamsParticipatingInNoggingsCut(Document doc)
        {
            // Unlike GetAllFrameBeams, the plates and noggings are left out, and the opening
            // members come from the kings and trimmers only.
            var segments = new List<VerticalFrameSegment>();
            segments.AddRange(GetStudSegments());
            segments.AddRange(SideSegments ?? new List<EndFrameSegment>());
            if (TJoinsManger?.TJoins != null)
            {
                segments.AddRange(TJoinsManger.TJoins.Select(x => x?.CenterSegment));
            }

            // The opening and joined-opening uids are discarded; only the segments are used.
            segments.AddRange(GetAllOpeningVerticalSegmentsWithOpeningUid().Select(x => x.Item1));
            var result = GetBeams(segments, doc);
            result.AddRange(GetAllRidgeBeams(doc, this, RidgeType.Any));
            if (AdditionalElementsManager?.Vertical != null)
            {
                // Only the additional vertical elements count here; the horizontal elements and
                // vertical support studs are not cut against.
                result.AddRange(AdditionalElementsManager.Vertical.Where(x => x?.CreatedSegment != null).SelectMany(x => x.CreatedSegment.GetAllBeams(doc)));
            }

            // No id deduplication is done here, so a beam reached through two sources can appear
            // twice.
            return result.Where(x => x != null).ToList();
        }

        /// <summary>
        /// The plates that vertical elements are coped against: top and bottom plates with their
        /// cover and pad.
        /// </summary>
        public List<FamilyInstance> GetTopBottomPlateBeamsForCoping(Document doc)
        {
            // The plates are taken with their uncut segments, as GetAllPlateSegments returns them.
            return GetBeams(GetAllPlateSegments(), doc);
        }

        internal static List<FamilyInstance> GetBeams<T>(IEnumerable<T> segments, Document doc) where T : VerticalFrameSegment
        {
            // Null segments and segments without a profile curve are skipped, and a null beam list
            // from a segment counts as empty, so the result never holds null entries.
            return segments.Where(x => x?.ProfileCurve != null).SelectMany(x => x.GetAllBeams(doc) ?? new List<FamilyInstance>())
                .Where(x => x != null).ToList();
        }
    }
}

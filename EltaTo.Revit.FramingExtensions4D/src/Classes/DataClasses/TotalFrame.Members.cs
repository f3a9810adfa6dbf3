using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Cuts between the frame's members, the members in their order along the frame, and the
    /// first stud distances worked out for the host.
    /// </summary>
    public partial class TotalFrame
    {
        /// <summary>
        /// Keeps the predicates handed out to screens alive as long as the frame is, since screens
        /// hold them only weakly.
        /// </summary>
        private readonly List<Func<string, bool>> _beamExistPredicates = new List<Func<string, bool>>();

        /// <summary>
        /// Every vertical member between the plates (studs, opening members, frame ends, T joins,
        /// additional verticals) is cut by the top and bottom plates it overlaps.
        /// </summary>
        public void CopeBeamsBetweenTopAndBottom(Document doc)
        {
            TotalFrameCutUtils.CutOverlapping(doc, GetAllFrameBeamsParticipatingInNoggingsCut(doc), GetTopBottomPlateBeamsForCoping(doc));
        }

        /// <summary>
        /// Noggings and bridging are cut by the given members they overlap.
        /// </summary>
        public void CopeBridgingAndNogging(Document doc, List<FamilyInstance> cuttingBeams)
        {
            var noggings = GetBeams(GetNoggingManagers(true, false, true, false).SelectMany(x => x.GetAllSegments()), doc);
            TotalFrameCutUtils.CutOverlapping(doc, noggings, cuttingBeams);
        }

        /// <summary>
        /// The additional vertical support studs are cut by the given vertical members and plates
        /// they overlap.
        /// </summary>
        public void CutSupportStuds(Document doc, List<FamilyInstance> verticalBeams, List<FamilyInstance> plates)
        {
            var supportStuds = (AdditionalElementsManager?.VerticalSupportStuds ?? new List<AdditionalVerticalAdditionalStudCreateData>())
                .Where(x => x?.CreatedSegment != null).SelectMany(x => x.CreatedSegment.GetAllBeams(doc)).ToList();
            var cutting = (verticalBeams ?? new List<FamilyInstance>()).Concat(plates ?? new List<FamilyInstance>())
                .Where(x => supportStuds.All(y => y.Id != x.Id)).ToList();
            TotalFrameCutUtils.CutOverlapping(doc, supportStuds, cutting);
        }

        public List<FamilyInstance> GetBracingBeams(Document doc)
        {
            return BracingManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetBracingGroupBeams(Document doc)
        {
            return BracingGroupManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// The T joint whose members hold the beam.
        /// </summary>
        public TJoinInfo FindTJoinByStud(string uid)
        {
            return TJoinsManger?.TJoins?.FirstOrDefault(x => x?.CenterSegment.IsSegmentOrBeam(uid) == true);
        }

        /// <summary>
        /// The frame end whose members hold the beam, with its place among the frame ends.
        /// </summary>
        public EndFrameSegment FindEndSegmentByStud(string uid, out int configIndex)
        {
            configIndex = SideSegments?.FindIndex(x => x.IsSegmentOrBeam(uid)) ?? -1;
            return configIndex >= 0 ? SideSegments[configIndex] : null;
        }

        /// <summary>
        /// Deletes the frame's beams from the model and the frame from its host; the frames of the
        /// host's other layers stay.
        /// </summary>
        public void DeleteFrameFrom(FramingHost frameHost)
        {
            var doc = frameHost.Document;
            var ids = GetAllFrameBeams(doc).Select(x => x.Id).ToList();
            if (ids.Count > 0)
            {
                doc.Delete(ids);
            }

            TotalFrameUtils.Remove(frameHost.DirectFrameHost, this);
        }

        public List<FamilyInstance> GetCutOpeningNoggingBeams(Document doc)
        {
            return GetBeams(GetNoggingManagers(false, false, true, false).SelectMany(x => x.GetAllSegments()), doc);
        }

        /// <summary>
        /// The additional element (horizontal or vertical) whose segment holds the beam, with the
        /// kind of the element.
        /// </summary>
        public object FindAdditionalElementByStud(string uid, out StudType studType)
        {
            studType = StudType.INVALID;
            if (AdditionalElementsManager == null || string.IsNullOrEmpty(uid))
            {
                return null;
            }

            var horizontal = AdditionalElementsManager.GetAllHorizontal().FirstOrDefault(x => (x?.CreatedSegment as VerticalFrameSegment).IsSegmentOrBeam(uid));
            if (horizontal != null)
            {
                studType = StudType.HorAdditionalElementStud;
                return horizontal;
            }

            var support = AdditionalElementsManager.VerticalSupportStuds?.FirstOrDefault(x => (x?.CreatedSegment as VerticalFrameSegment).IsSegmentOrBeam(uid));
            if (support != null)
            {
                studType = StudType.VerAdditionalElementSupportStud;
                return support;
            }

            var vertical = AdditionalElementsManager.Vertical?.FirstOrDefault(x => (x?.CreatedSegment as VerticalFrameSegment).IsSegmentOrBeam(uid));
            if (vertical != null)
            {
                studType = StudType.VerAdditionalElementStud;
            }

            return vertical;
        }

        /// <summary>
        /// The vertical segments of the kinds asked for, ordered from the frame start.
        /// </summary>
        public List<VerticalFrameSegment> GetVerticalSegmentsSortedFromStart(Document doc, bool studs, bool frameEnds, bool tJoins, bool openingMembers,
            bool additionalElements, bool verticalNoggings)
        {
            var studTypes = new List<StudType>();
            if (studs)
            {
                studTypes.AddRange(new[] { StudType.VerticalStud, StudType.RidgeStud });
            }

            if (frameEnds)
            {
                studTypes.Add(StudType.WallEndStud);
            }

            if (tJoins)
            {
                studTypes.Add(StudType.TJoinStud);
            }

            if (openingMembers)
            {
                studTypes.AddRange(new[]
                {
                    StudType.KingStud, StudType.TrimmerStud, StudType.TopTrimmerStud, StudType.BottomTrimmerStud, StudType.TopCrippleStud, StudType.BottomCripleStud
                });
            }

            if (additionalElements)
            {
                studTypes.AddRange(new[] { StudType.VerAdditionalElementStud, StudType.VerAdditionalElementSupportStud });
            }

            if (verticalNoggings)
            {
                studTypes.AddRange(new[] { StudType.VerticalNoggingStud, StudType.VerticalFreeNoggingStud });
            }

            return SortFromStart(this.GetSegmentsWithStudType().Where(x => studTypes.Contains(x.Value)).Select(x => x.Key).Distinct());
        }

        /// <summary>
        /// The studs and additional vertical elements ordered from the frame start, each with its
        /// distance from the one before (0 for the first). The filter picks the segments.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, double>> GetStudAndAdditionalStudSegmentsSortedFromStart(Document doc, Predicate<VerticalFrameSegment> filter)
        {
            var sorted = SortFromStart(GetVerticalSegmentsSortedFromStart(doc, true, false, false, false, true, false)
                .Where(x => filter == null || filter(x)));
            var direction = CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            var result = new List<Tuple<VerticalFrameSegment, double>>();
            for (int i = 0; i < sorted.Count; i++)
            {
                var spacing = i == 0
                    ? 0
                    : (sorted[i].ProfileCurve.GetStartPoint() - sorted[i - 1].ProfileCurve.GetStartPoint()).DotProduct(direction);
                result.Add(new Tuple<VerticalFrameSegment, double>(sorted[i], spacing));
            }

            return result;
        }

        private List<VerticalFrameSegment> SortFromStart(IEnumerable<VerticalFrameSegment> segments)
        {
            var direction = CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            return segments.Where(x => x?.ProfileCurve != null)
                .OrderBy(x => x.ProfileCurve.GetStartPoint().DotProduct(direction))
                .ToList();
        }

        /// <summary>
        /// The first stud distances of the frame. When the first stud is measured from the host's
        /// edge, the configured distances count from the exterior of the connecting walls, so the
        /// part of them that lies outside the frame end is taken off; a distance never comes
        /// closer to the end than the half width of the stud.
        /// </summary>
        public void RecalculateDGR1(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer frameHostProfile, TotalFrame frame,
            FirsStudSpacingData firstStudData)
        {
            frame ??= this;
            var wallFrame = frame.GetDefaultFrameInfo()?.DefaultWallFrame;
            if (wallFrame == null || firstStudData == null || !frame.CommonWallFrameInfo.IsFirstStudSpacingFromHostEdge())
            {
                return;
            }

            frame.CommonWallFrameInfo.DGL1 = Math.Max(wallFrame.DGL1 - firstStudData.StartDistanceToConnectingWallsExterior, firstStudData.StartFirstStudHalfWidth);
            frame.CommonWallFrameInfo.DGR1 = Math.Max(wallFrame.DGR1 - firstStudData.EndDistanceToConnectingWallsExterior, firstStudData.EndFirstStudHalfWidth);
        }

        /// <summary>
        /// A test whether a beam, by unique id, is a member of this frame of the given kind.
        /// </summary>
        public WeakFunc<string, bool> GetBeamExistInFramePredicate(StudType studType)
        {
            Func<string, bool> exists = uid =>
            {
                this.FindAnySegmentByBeamUid(uid, out var foundType);
                return foundType == studType;
            };
            _beamExistPredicates.Add(exists);
            return new WeakFunc<string, bool>(exists);
        }
    }
}

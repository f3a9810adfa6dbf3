using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds the hosts the user works on, with their frames: from hosts, framing members or
    /// openings selected in the model, or picked when none is selected.
    /// </summary>
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// Each host once, with its frames, for the hosts, members of frames and (when asked)
        /// openings selected or picked.
        /// </summary>
        /// <param name="pickWhenNothingSelected">The user picks when nothing fitting is selected.</param>
        /// <param name="isOpeningsSelectStudsHorizontalVertical">An opening selected stands for the host it is cut in.</param>
        /// <param name="includeParts">A part of a host may be selected as a host of its own.</param>
        /// <param name="includeUnframedHosts">Hosts without a frame are kept, with no frames.</param>
        /// <param name="activeViewOnly">Picks in the active view even when elements are selected.</param>
        /// <param name="sortFrames">Puts the frames of core layers first.</param>
        /// <param name="additionalFilter">Allows only the elements it allows as well.</param>
        /// <param name="initFramePlatesConfigsIfNeeded">Frames whose configuration has plates without a block take the current configuration's.</param>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string prompt = "",
            bool pickWhenNothingSelected = true, bool isOpeningsSelectStudsHorizontalVertical = true, bool includeParts = false,
            bool includeUnframedHosts = false, bool activeViewOnly = false, bool sortFrames = false, ISelectionFilter additionalFilter = null,
            bool initFramePlatesConfigsIfNeeded = true)
        {
            ISelectionFilter studFilter = new StudSelectionFilter();
            ISelectionFilter hostFilter = new FramedHostObjectSelectionFilter(includeUnframedHosts, null, includeParts);
            var filter = new WallStudSelectionManager.PredicateSelectionFilter(x =>
                (studFilter.AllowElement(x) || hostFilter.AllowElement(x) || (isOpeningsSelectStudsHorizontalVertical && IsOpeningInHost(x, hostFilter)))
                && (additionalFilter == null || additionalFilter.AllowElement(x)));
            var result = new List<WallAndFrames>();
            foreach (Element element in WallStudSelectionManager.GetSelectedOrPicked(uiDoc, filter, prompt, pickWhenNothingSelected, activeViewOnly))
            {
                FramingHost host = studFilter.AllowElement(element)
                    ? ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(element)
                    : hostFilter.AllowElement(element) ? new FramingHost(element) : new FramingHost(((FamilyInstance)element).Host);
                if (host?.UniqueId == null || result.Any(x => x.FrameHost.UniqueId == host.UniqueId))
                {
                    continue;
                }

                WallAndFrames hostAndFrames = WallAndFrames.Get(host);
                if (!hostAndFrames.Frames.Any() && !includeUnframedHosts)
                {
                    continue;
                }

                if (sortFrames)
                {
                    hostAndFrames.SortFrames();
                }

                if (initFramePlatesConfigsIfNeeded)
                {
                    hostAndFrames.Frames.ForEach(x => x.InitPlatesSettingsIfEmpty());
                }

                result.Add(hostAndFrames);
            }

            return result;
        }

        /// <summary>
        /// The hosts to frame, framed or not: those selected, or else those the user picks.
        /// </summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc, ISelectionFilter additionalFilter = null)
        {
            ISelectionFilter hostFilter = new ValidFrameHostFramedOrUnframedFilter();
            var filter = new WallStudSelectionManager.PredicateSelectionFilter(x => hostFilter.AllowElement(x)
                                                                                    && (additionalFilter == null || additionalFilter.AllowElement(x)));
            return WallStudSelectionManager.GetSelectedOrPicked(uiDoc, filter, string.Empty, true, false)
                .GroupBy(x => x.Id)
                .Select(x => new FramingHost(x.First()))
                .ToList();
        }

        public static void GetSingleOpeningAndFrame(UIDocument uiDoc, out string openingId, out WallAndFrames selectedFrameHost)
        {
            GetSingleOpeningAndFrame(uiDoc, null, out openingId, out selectedFrameHost, out _, false);
        }

        /// <summary>
        /// The opening picked, as an opening element cut in a framed host or a member of an
        /// opening's framing, with the host and the frames that frame it. Without a filter,
        /// members and hosted elements may be picked.
        /// </summary>
        public static void GetSingleOpeningAndFrame(UIDocument uiDoc, ISelectionFilter filter, out string openingId, out WallAndFrames selectedFrameHost,
            out Element selectedElement, bool keepSelection)
        {
            openingId = null;
            selectedFrameHost = null;
            ISelectionFilter studFilter = new StudSelectionFilter();
            ISelectionFilter hostFilter = new FramedHostObjectSelectionFilter();
            selectedElement = WallStudSelectionManager.GetSelectedOrPickedSingle(uiDoc,
                filter ?? new WallStudSelectionManager.PredicateSelectionFilter(x => studFilter.AllowElement(x) || IsOpeningInHost(x, hostFilter)),
                string.Empty, false, out _);
            if (!keepSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }

            if (selectedElement == null)
            {
                return;
            }

            TotalFrame frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(selectedElement);
            if (frame != null)
            {
                VerticalFrameSegment segment = frame.FindAnySegmentByBeamUid(selectedElement.UniqueId);
                FrameOpening opening = segment == null ? null : FrameOpeningUtils.SearchFrameOpeningBySegmentUid(frame, segment.UID);
                if (opening != null)
                {
                    openingId = opening.OpeningInfo?.OpeningUID;
                    selectedFrameHost = WallAndFrames.Get(ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(selectedElement), frame);
                }

                return;
            }

            if (selectedElement is FamilyInstance { Host: not null } insert)
            {
                string uid = insert.UniqueId;
                WallAndFrames hostAndFrames = WallAndFrames.Get(new FramingHost(insert.Host));
                hostAndFrames.Frames = hostAndFrames.Frames.Where(x => x.SearchOpening(uid) != null).ToList();
                if (hostAndFrames.Frames.Any())
                {
                    openingId = uid;
                    selectedFrameHost = hostAndFrames;
                }
            }
        }

        /// <summary>
        /// The member picked of a joined opening's framing (a trimmer, king or other member), with
        /// the joined opening and the host with the frame that holds it; null when the member
        /// frames no joined opening.
        /// </summary>
        public static Element GetSingleJoinedOpeningFromTrimmerAndFrame(UIDocument uiDoc, out FrameOpening openingFrame, out WallAndFrames frames)
        {
            openingFrame = null;
            frames = null;
            Element member = WallStudSelectionManager.GetSelectedOrPickedSingle(uiDoc, new StudSelectionFilter(), string.Empty, false, out _);
            TotalFrame frame = member == null ? null : ExtractFrameRelatedDataFromElement.GetFrameFromStud(member);
            VerticalFrameSegment segment = frame?.FindAnySegmentByBeamUid(member.UniqueId);
            FrameOpening opening = segment == null ? null : FrameOpeningUtils.SearchFrameOpeningBySegmentUid(frame, segment.UID);
            FrameOpening joined = opening == null
                ? null
                : opening.IsJoinedOpening()
                    ? opening
                    : frame.FrameOpenings?.FirstOrDefault(x => x.IsJoinedOpening() && x.JoinedOpening.OpeningsInJoin?.Contains(opening) == true);
            if (joined == null)
            {
                return null;
            }

            openingFrame = joined;
            frames = WallAndFrames.Get(ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(member), frame);
            return member;
        }

        private static bool IsOpeningInHost(Element element, ISelectionFilter hostFilter)
        {
            return element is FamilyInstance { Host: not null } insert && hostFilter.AllowElement(insert.Host);
        }
    }
}

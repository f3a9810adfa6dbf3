using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds the framing members the user works on: those selected in the model, or picked when
    /// none is selected, with the hosts and frames they belong to.
    /// </summary>
    public static class WallStudSelectionManager
    {
        /// <summary>
        /// A host with the selected members of each of its frames.
        /// </summary>
        public class FrameHostAndStudsWithFrame
        {
            public FramingHost FrameHost { get; set; }

            public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames { get; set; } = new List<Tuple<List<FamilyInstance>, TotalFrame>>();
        }

        /// <summary>
        /// The members selected (or picked) that the filter allows, grouped by host and frame. A
        /// member belongs to the first frame of its host that the predicate accepts, or without a
        /// predicate to the frame that holds it; members of no frame are left out.
        /// </summary>
        /// <param name="appendSelectionFilter">Allows framing members only, besides the filter.</param>
        /// <param name="keepSelection">Leaves the selection as it is for the steps that follow.</param>
        public static List<FrameHostAndStudsWithFrame> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter filter, string prompt,
            Func<TotalFrame, Element, bool> belongsToFrame = null, bool appendSelectionFilter = true, bool keepSelection = false)
        {
            ISelectionFilter studFilter = new StudSelectionFilter();
            ISelectionFilter allowed = appendSelectionFilter
                ? new PredicateSelectionFilter(x => studFilter.AllowElement(x) && (filter == null || filter.AllowElement(x)))
                : filter ?? studFilter;
            List<Element> elements = GetSelectedOrPicked(uiDoc, allowed, prompt, true, false);
            var result = new List<FrameHostAndStudsWithFrame>();
            foreach (FamilyInstance member in elements.OfType<FamilyInstance>())
            {
                FramingHost host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(member);
                TotalFrame frame = belongsToFrame == null
                    ? ExtractFrameRelatedDataFromElement.GetFrameFromStud(member)
                    : host?.GetTotalFramesFromElement().FirstOrDefault(x => belongsToFrame(x, member));
                if (host == null || frame == null)
                {
                    continue;
                }

                FrameHostAndStudsWithFrame hostData = result.FirstOrDefault(x => x.FrameHost.UniqueId == host.UniqueId);
                if (hostData == null)
                {
                    hostData = new FrameHostAndStudsWithFrame { FrameHost = host };
                    result.Add(hostData);
                }

                var studs = hostData.StudsInFrames.FirstOrDefault(x => x.Item2.CommonWallFrameInfo.WallUID == frame.CommonWallFrameInfo.WallUID
                                                                   && x.Item2.LayerInfo?.MainLayer?.LayerIndex == frame.LayerInfo?.MainLayer?.LayerIndex);
                if (studs == null)
                {
                    hostData.StudsInFrames.Add(Tuple.Create(new List<FamilyInstance> { member }, frame));
                }
                else
                {
                    studs.Item1.Add(member);
                }
            }

            if (!keepSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }

            return result;
        }

        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc)
        {
            return GetSingleFrameFromStud(uiDoc, false, false);
        }

        /// <param name="acceptFrameHost">A framed host may be picked as well; it gives all its frames.</param>
        /// <param name="keepSelection">Leaves the selection as it is.</param>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, bool acceptFrameHost, bool keepSelection)
        {
            return GetSingle(uiDoc, new StudSelectionFilter(), string.Empty, acceptFrameHost, keepSelection, false, out _, out _);
        }

        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out Element selectedElement)
        {
            return GetSingle(uiDoc, new StudSelectionFilter(), string.Empty, false, false, false, out selectedElement, out _);
        }

        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance stud, out XYZ pickedPoint, bool acceptFrameHost,
            string prompt)
        {
            WallAndFrames result = GetSingle(uiDoc, new StudSelectionFilter(), prompt, acceptFrameHost, false, false, out Element element, out pickedPoint);
            stud = element as FamilyInstance;
            return result;
        }

        /// <param name="activeViewOnly">Picks in the active view even when members are selected.</param>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance stud, string prompt, ISelectionFilter filter,
            bool keepSelection, bool activeViewOnly = false)
        {
            WallAndFrames result = GetSingle(uiDoc, filter ?? new StudSelectionFilter(), prompt, false, keepSelection, activeViewOnly, out Element element, out _);
            stud = element as FamilyInstance;
            return result;
        }

        /// <summary>
        /// What the member picked belongs to: an opening (a member of an opening's framing), a
        /// join (a frame end or a T join's member) or the frame itself.
        /// </summary>
        public static FrameType GetSingleFrameOrOpeningOrJoinFromStud(UIDocument uiDoc, out FamilyInstance selectedStud, out string openingId,
            out WallAndFrames selectedFrameHost, out Element selectedElement)
        {
            openingId = null;
            selectedFrameHost = GetSingle(uiDoc, new StudSelectionFilter(), string.Empty, false, false, false, out selectedElement, out _);
            selectedStud = selectedElement as FamilyInstance;
            TotalFrame frame = selectedFrameHost?.Frames?.FirstOrDefault();
            VerticalFrameSegment segment = selectedStud == null ? null : frame?.FindAnySegmentByBeamUid(selectedStud.UniqueId);
            if (segment == null)
            {
                return FrameType.Frame;
            }

            FrameOpening opening = FrameOpeningUtils.SearchFrameOpeningBySegmentUid(frame, segment.UID);
            if (opening != null)
            {
                openingId = opening.OpeningInfo?.OpeningUID;
                return FrameType.Opening;
            }

            bool isJoin = frame.SideSegments?.Any(x => x?.UID == segment.UID) == true
                          || frame.TJoinsManger?.TJoins?.Any(x => x?.CenterSegment?.UID == segment.UID) == true;
            return isJoin ? FrameType.Join : FrameType.Frame;
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint, string prompt, ISelectionFilter filter = null)
        {
            ISelectionFilter studFilter = filter ?? new StudSelectionFilter();
            return GetSelectedOrPickedSingle(uiDoc, new PredicateSelectionFilter(x => x is FamilyInstance && studFilter.AllowElement(x)), prompt, false,
                out pickedPoint) as FamilyInstance;
        }

        public static Element GetSingleStudOrInstance(UIDocument uiDoc, out XYZ pickedPoint, string prompt, ISelectionFilter filter = null)
        {
            return GetSelectedOrPickedSingle(uiDoc, filter ?? new StudSelectionFilter(), prompt, false, out pickedPoint);
        }

        /// <summary>
        /// The elements selected that the filter allows; when none is, and picking is allowed,
        /// those the user picks. Nothing when the user cancels.
        /// </summary>
        internal static List<Element> GetSelectedOrPicked(UIDocument uiDoc, ISelectionFilter filter, string prompt, bool pickWhenNothingSelected,
            bool activeViewOnly)
        {
            List<Element> selected = activeViewOnly
                ? new List<Element>()
                : SelectionUtils.GetSelectionElements(uiDoc).Where(x => x != null && (filter == null || filter.AllowElement(x))).ToList();
            if (selected.Any() || !pickWhenNothingSelected)
            {
                return selected;
            }

            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter, prompt ?? string.Empty)
                    .Select(x => uiDoc.Document.GetElement(x))
                    .Where(x => x != null)
                    .ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<Element>();
            }
        }

        /// <summary>
        /// The first element selected that the filter allows, or else the one the user picks, with
        /// the point picked on it (null for a selected element). Null when the user cancels.
        /// </summary>
        internal static Element GetSelectedOrPickedSingle(UIDocument uiDoc, ISelectionFilter filter, string prompt, bool activeViewOnly,
            out XYZ pickedPoint)
        {
            pickedPoint = null;
            Element selected = activeViewOnly
                ? null
                : SelectionUtils.GetSelectionElements(uiDoc).FirstOrDefault(x => x != null && (filter == null || filter.AllowElement(x)));
            if (selected != null)
            {
                return selected;
            }

            try
            {
                Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, filter, prompt ?? string.Empty);
                pickedPoint = reference?.GlobalPoint;
                return reference == null ? null : uiDoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// The host and frame of the member picked; with acceptFrameHost, a framed host picked gives
        /// the host with all its frames. Null when nothing is picked or it belongs to no frame.
        /// </summary>
        private static WallAndFrames GetSingle(UIDocument uiDoc, ISelectionFilter filter, string prompt, bool acceptFrameHost, bool keepSelection,
            bool activeViewOnly, out Element element, out XYZ pickedPoint)
        {
            ISelectionFilter hostFilter = new FrameHost.FramedHostObjectSelectionFilter();
            ISelectionFilter allowed = acceptFrameHost
                ? new PredicateSelectionFilter(x => filter.AllowElement(x) || hostFilter.AllowElement(x))
                : filter;
            element = GetSelectedOrPickedSingle(uiDoc, allowed, prompt, activeViewOnly, out pickedPoint);
            if (!keepSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }

            if (element == null)
            {
                return null;
            }

            TotalFrame frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element);
            if (frame != null)
            {
                return WallAndFrames.Get(ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(element), frame);
            }

            if (acceptFrameHost && hostFilter.AllowElement(element))
            {
                WallAndFrames hostAndFrames = WallAndFrames.Get(new FramingHost(element));
                return hostAndFrames.Frames.Any() ? hostAndFrames : null;
            }

            return null;
        }

        /// <summary>
        /// Allows the elements the predicate accepts; references are never picked.
        /// </summary>
        internal class PredicateSelectionFilter : ISelectionFilter
        {
            private readonly Func<Element, bool> _allow;

            public PredicateSelectionFilter(Func<Element, bool> allow)
            {
                _allow = allow;
            }

            public bool AllowElement(Element element)
            {
                return element != null && _allow(element);
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}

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
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds the framing members the user works on: the one selected in the model, or picked when
    /// none is selected, with the host and frames it belongs to.
    /// </summary>
    public class StudSelectionManager
    {
        protected StudSelectionManager()
        {
        }

        /// <summary>
        /// A pick of one member of the frame that the filter allows.
        /// </summary>
        public delegate FamilyInstance RunStudSelectionProcess(UIDocument uiDoc, TotalFrame frame, out XYZ pickedPoint, string prompt,
            ISelectionFilter filter);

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

        /// <summary>
        /// The framing members selected, or else those the user picks; empty when the user cancels.
        /// </summary>
        public static List<FamilyInstance> GetSelectedStudsOrPrompt(UIDocument uiDoc, string prompt)
        {
            return GetSelectedOrPicked(uiDoc, new StudSelectionFilter(), prompt, true, false).OfType<FamilyInstance>().ToList();
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc)
        {
            return GetSingleStud(uiDoc, out _, string.Empty);
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, string prompt)
        {
            return GetSingleStud(uiDoc, out _, prompt);
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out XYZ pickedPoint)
        {
            return GetSingleStud(uiDoc, out pickedPoint, string.Empty);
        }

        /// <summary>
        /// The member selected or picked with the host and the frame it belongs to; null (and no
        /// host) when it belongs to no frame.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames hostAndFrames, string prompt)
        {
            return GetSingleStud(uiDoc, out hostAndFrames, null, prompt);
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames hostAndFrames, ISelectionFilter filter, string prompt)
        {
            ISelectionFilter studFilter = new StudSelectionFilter();
            hostAndFrames = GetSingle(uiDoc, new PredicateSelectionFilter(x => studFilter.AllowElement(x) && (filter == null || filter.AllowElement(x))),
                prompt, false, false, false, out Element element, out _);
            return hostAndFrames == null ? null : element as FamilyInstance;
        }

        /// <summary>
        /// A member of the frame given, selected or picked.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, ISelectionFilter filter = null, string prompt = null)
        {
            return GetSingleStud(uiDoc, frame, out _, prompt, filter);
        }

        public static FamilyInstance GetSingleStud(UIDocument uiDoc, TotalFrame frame, out XYZ pickedPoint, string prompt, ISelectionFilter filter)
        {
            return GetSingleStud(uiDoc, new List<TotalFrame> { frame }, out pickedPoint, prompt, filter);
        }

        /// <summary>
        /// A member of one of the frames given that the filter allows, with the point picked on it.
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, List<TotalFrame> frames, out XYZ pickedPoint, string prompt, ISelectionFilter filter)
        {
            ISelectionFilter studFilter = filter ?? new StudSelectionFilter();
            var inFrames = new PredicateSelectionFilter(x => studFilter.AllowElement(x)
                                                             && frames?.Any(frame => frame != null && frame.ContainsElement(x.UniqueId)) == true);
            return GetSingleStud(uiDoc, out pickedPoint, prompt, inFrames);
        }

        /// <summary>
        /// A member of a wall join (a frame end or a T join's member), with its host and frame.
        /// </summary>
        public static FamilyInstance GetSingleStudInWallJoinAndFrame(Document doc, UIDocument uiDoc, out WallAndFrames hostAndFrames)
        {
            return GetSingleStud(uiDoc, out hostAndFrames, new PredicateSelectionFilter(x => IsOfType(x, StudType.WallEndStud, StudType.TJoinStud)),
                FramingLocalizationUtils.GetString("messageSelectStud"));
        }

        /// <summary>
        /// A member of an additional element (horizontal, vertical or support stud), with its host
        /// and frame.
        /// </summary>
        public static FamilyInstance GetSingleStudInAdditionalAndFrame(UIDocument uiDoc, out WallAndFrames hostAndFrames)
        {
            return GetSingleStud(uiDoc, out hostAndFrames,
                new PredicateSelectionFilter(x => IsOfType(x, StudType.HorAdditionalElementStud, StudType.VerAdditionalElementStud,
                    StudType.VerAdditionalElementSupportStud)),
                FramingLocalizationUtils.GetString("messageSelectStudInAdditional"));
        }

        /// <summary>
        /// The element is a member of its frame of one of the kinds given.
        /// </summary>
        private static bool IsOfType(Element element, params StudType[] studTypes)
        {
            TotalFrame frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element);
            return frame != null && studTypes.Contains(frame.GetStudTypeOfElement(element));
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

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// The stud alignment commands. The user picks a stud of the frame to align (the one selected, or else
    /// picked), then what one of its studs is to stand on; the frame's studs are laid again from its left end at
    /// its spacing through that place, and the frame is updated. The commands on whole frames set how the
    /// studs are laid and update the frame.
    /// </summary>
    public static class StudAllignService
    {
        /// <summary>
        /// A stud of the frame stands on the member picked next: a stud of another frame, or when external an
        /// external member (one along the frame's studs that belongs to no frame). Cancelled when a pick is.
        /// </summary>
        public static Result PromptToAllignByStud(UIDocument uiDoc, bool external)
        {
            WallAndFrames hostAndFrame = PickFrameStud(uiDoc, out _);
            if (hostAndFrame == null)
            {
                return Result.Cancelled;
            }

            Element reference = PickMember(uiDoc, hostAndFrame.Frames[0], external);
            return reference == null ? Result.Cancelled : Allign(hostAndFrame, reference, null);
        }

        /// <summary>
        /// A stud of the frame stands in the middle between the two external members picked next.
        /// </summary>
        public static Result PromptToAllignBetweenTwoExternal(UIDocument uiDoc)
        {
            WallAndFrames hostAndFrame = PickFrameStud(uiDoc, out _);
            Element first = hostAndFrame == null ? null : PickMember(uiDoc, hostAndFrame.Frames[0], true);
            Element second = first == null ? null : PickMember(uiDoc, hostAndFrame.Frames[0], true);
            return second == null
                ? Result.Cancelled
                : Allign(hostAndFrame, null, PointUtils.GetMiddlePoint(LocationUtils.GetLocationCurveCurve(first).GetEndPoint(0),
                    LocationUtils.GetLocationCurveCurve(second).GetEndPoint(0)));
        }

        /// <summary>
        /// A stud of the frame stands in the middle between the two faces picked next, faces across the frame
        /// (their normal along it).
        /// </summary>
        public static Result PromptToAllignBetweenTwoFaces(UIDocument uiDoc)
        {
            WallAndFrames hostAndFrame = PickFrameStud(uiDoc, out _);
            ISelectionFilter across = hostAndFrame == null ? null : FacesAcross(uiDoc, hostAndFrame.Frames[0]);
            XYZ first = across == null ? null : FacePointSelection.Pick(uiDoc, across, "messageSelectFirstFace", "Select the first face");
            XYZ second = first == null ? null : FacePointSelection.Pick(uiDoc, across, "messageSelectSecondFace", "Select the second face");
            return second == null ? Result.Cancelled : Allign(hostAndFrame, null, PointUtils.GetMiddlePoint(first, second));
        }

        /// <summary>
        /// The face of the frame's stud picked next comes to lie on the external face picked after it: the stud,
        /// and the frame's studs with it, move along the frame by the distance between the two faces.
        /// </summary>
        public static Result PromptToAllignStudFaceWithExternalFace(UIDocument uiDoc)
        {
            WallAndFrames hostAndFrame = PickFrameStud(uiDoc, out FamilyInstance stud);
            if (hostAndFrame == null)
            {
                return Result.Cancelled;
            }

            ISelectionFilter across = FacesAcross(uiDoc, hostAndFrame.Frames[0]);
            XYZ studFace = FacePointSelection.Pick(uiDoc, new ElementAndReferenceSelectionFilter(new PredicatesSelectionFilter(x => x.Id == stud.Id), across),
                "messageSelectStudFace", "Select the face of the stud");
            XYZ externalFace = studFace == null ? null : FacePointSelection.Pick(uiDoc, across, "messageSelectExternalFace", "Select the face to align with");
            if (externalFace == null)
            {
                return Result.Cancelled;
            }

            // The stud's place in the frame's layout, which its member is laid beside.
            TotalFrame frame = hostAndFrame.Frames[0];
            XYZ studPlace = frame.FindAnySegmentByBeamUid(stud.UniqueId).ProfileCurve.GetStartPoint();
            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            return Allign(hostAndFrame, null, studPlace + leftToRight * (externalFace - studFace).DotProduct(leftToRight));
        }

        /// <summary>
        /// The frame's studs are laid from both its ends toward the middle.
        /// </summary>
        public static void AllignFromBothEnds(FramingHost frameHost, TotalFrame frame)
        {
            frame.CommonWallFrameInfo.StudSpacingType = SpacingType.Both;
            Update(frameHost, frame);
        }

        /// <summary>
        /// A frame that follows the main frame of its host (a secondary frame outside the core) takes the main
        /// frame's stud layout again and is updated; other frames are left as they are.
        /// </summary>
        public static void AllignWithMainFrame(FramingHost frameHost, TotalFrame frame)
        {
            if (!FrameAllignUtils.IsAlignWithMainFrameNeeded(frame))
            {
                return;
            }

            FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(frameHost, frame);
            FrameAllignUtils.AlignWithMainFrame(WallFramingManager.GetFrameManager(frameHost, frame), updater);
            updater.UpdateFrame(frame, true);
        }

        /// <summary>
        /// The frame's cripples are aligned with its studs on each update, or no longer.
        /// </summary>
        public static void AllignCripplesWithStuds(FramingHost frameHost, TotalFrame frame, bool allign)
        {
            frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds = allign;
            Update(frameHost, frame);
        }

        /// <summary>
        /// The frame's studs are laid from its left end so that one stands on the element's line, or on the
        /// place given; the frame is updated. Cancelled when the user stopped the update.
        /// </summary>
        private static Result Allign(WallAndFrames hostAndFrame, Element reference, XYZ place)
        {
            TotalFrame frame = hostAndFrame.Frames[0];
            FramingHost frameHost = hostAndFrame.FrameHost;
            FrameAllignUtils.UpdateStudAllignement(reference, frameHost.Document, frame, place, string.Empty,
                WallFramingManager.GetFrameManager(frameHost, frame), null, null, null, SpacingType.Start);
            return Update(frameHost, frame) ? Result.Cancelled : Result.Succeeded;
        }

        /// <summary>
        /// True when the user stopped the update.
        /// </summary>
        private static bool Update(FramingHost frameHost, TotalFrame frame)
        {
            return FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame, true);
        }

        /// <summary>
        /// The stud selected, or else picked, with its host and frame; null when none is or it belongs to no
        /// frame.
        /// </summary>
        private static WallAndFrames PickFrameStud(UIDocument uiDoc, out FamilyInstance stud)
        {
            WallAndFrames hostAndFrame = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out stud,
                FramingLocalizationUtils.GetString("messageSelectStud"), null, false);
            return hostAndFrame?.Frames?.Count > 0 ? hostAndFrame : null;
        }

        /// <summary>
        /// A member picked to align the frame's studs with: a stud of another frame, or an external member
        /// along the frame's studs.
        /// </summary>
        private static Element PickMember(UIDocument uiDoc, TotalFrame frame, bool external)
        {
            var studFilter = new StudSelectionFilter();
            ISelectionFilter filter = external
                ? new PredicatesSelectionFilter(x => !studFilter.AllowElement(x), ExternalElementSelectionFilter
                    .GetFilter(frame.CommonWallFrameInfo.FrameV.BottomToTop, frame.CommonWallFrameInfo.FrameV.Normal).AllowElement)
                : new PredicatesSelectionFilter(studFilter.AllowElement, x => !frame.ContainsElement(x.UniqueId));
            return StudSelectionManager.GetSingleStudOrInstance(uiDoc, out _,
                FramingLocalizationUtils.GetString("messageSelectElementToAlignWith", "Select the member to align with"), filter);
        }

        /// <summary>
        /// Faces across the frame: their normal runs along it, either way.
        /// </summary>
        private static ISelectionFilter FacesAcross(UIDocument uiDoc, TotalFrame frame)
        {
            return new LocationLineBasedElementFaceByDirection(uiDoc.Document, frame.CommonWallFrameInfo.FrameV.LeftToRight);
        }
    }
}

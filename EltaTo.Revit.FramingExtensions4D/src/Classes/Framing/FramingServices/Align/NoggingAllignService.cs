using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Geometry;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align
{
    /// <summary>
    /// The nogging alignment commands. The user picks a nogging of the frame to align (the one selected, or else
    /// picked), then what its row is to line up with; the offset of the row's array is shifted, kept in the
    /// frame's configuration of the row (which each update gives the row again) and the frame is updated.
    /// </summary>
    public static class NoggingAllignService
    {
        /// <summary>
        /// The nogging's row lines up with the nogging of another frame picked next: vertical noggings as
        /// <see cref="VerticalSidingAllignerBetweenTwoFrames"/> lines them up along the frame; a row of horizontal
        /// noggings is shifted up or down the frame by the distance between the two noggings less whole spacings.
        /// </summary>
        public static Result PromptToAllignWithNogging(UIDocument uiDoc)
        {
            WallAndFrames hostAndFrame = PickNogging(uiDoc, out FamilyInstance nogging);
            if (hostAndFrame == null)
            {
                return Result.Cancelled;
            }

            TotalFrame frame = hostAndFrame.Frames[0];
            var reference = StudSelectionManager.GetSingleStudOrInstance(uiDoc, out _,
                FramingLocalizationUtils.GetString("messageSelectNoggingToAlignWith", "Select the nogging to align with"),
                new PredicatesSelectionFilter(MultiHostAllignService.GetNoggingToAlignSelectionFilter().AllowElement, x => !frame.ContainsElement(x.UniqueId)));
            TotalFrame referenceFrame = reference == null ? null : ExtractFrameRelatedDataFromElement.GetFrameFromStud(reference);
            if (referenceFrame == null)
            {
                return Result.Cancelled;
            }

            NoggingsManager manager = NoggingsManagerUtils.GetNoggingManagerByBeam(frame, nogging);
            if (manager.Settings.Settings.StudsType.IsVerticalNogging())
            {
                new VerticalSidingAllignerBetweenTwoFrames(reference, referenceFrame, nogging, frame).Allign();
            }
            else
            {
                ArrayNoggings array = ArrayOf(manager, nogging);
                double distance = (LocationUtils.GetLocationCurveCurve(reference).GetEndPoint(0) - LocationUtils.GetLocationCurveCurve(nogging).GetEndPoint(0))
                    .DotProduct(frame.CommonWallFrameInfo.FrameV.BottomToTop);
                Shift(array, array.Spacing.IsZero() ? distance : distance % array.Spacing);
            }

            return KeepAndUpdate(hostAndFrame.FrameHost, frame, manager);
        }

        /// <summary>
        /// The nogging's row is shifted so that the nogging (its line) lies on the external face picked next, or
        /// with faceOfNogging so that the face of the nogging picked next lies on the external face picked after
        /// it. The faces are those across the row's array.
        /// </summary>
        public static Result PromptToAllignWithFace(UIDocument uiDoc, bool faceOfNogging)
        {
            WallAndFrames hostAndFrame = PickNogging(uiDoc, out FamilyInstance nogging);
            if (hostAndFrame == null)
            {
                return Result.Cancelled;
            }

            TotalFrame frame = hostAndFrame.Frames[0];
            NoggingsManager manager = NoggingsManagerUtils.GetNoggingManagerByBeam(frame, nogging);
            XYZ along = manager.Settings.Settings.StudsType.IsVerticalNogging()
                ? frame.CommonWallFrameInfo.FrameV.LeftToRight
                : frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var across = new LocationLineBasedElementFaceByDirection(uiDoc.Document, along);
            XYZ place = faceOfNogging
                ? FacePointSelection.Pick(uiDoc, new NoggingByFaceSelectionFilter(across), "messageSelectNoggingFace", "Select the face of the nogging")
                : LocationUtils.GetLocationCurveCurve(nogging).GetEndPoint(0);
            XYZ face = place == null ? null : FacePointSelection.Pick(uiDoc, across, "messageSelectExternalFace", "Select the face to align with");
            if (face == null)
            {
                return Result.Cancelled;
            }

            Shift(ArrayOf(manager, nogging), (face - place).DotProduct(along));
            return KeepAndUpdate(hostAndFrame.FrameHost, frame, manager);
        }

        /// <summary>
        /// The array of the row that lays the nogging: the first, or the second.
        /// </summary>
        private static ArrayNoggings ArrayOf(NoggingsManager manager, Element nogging)
        {
            return manager.Noggings.Any(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(nogging.UniqueId))
                ? manager.Settings.Settings.Array1
                : manager.Settings.Settings.Array2;
        }

        /// <summary>
        /// The array's noggings move by the distance up the frame (right for vertical noggings): an array runs
        /// from the frame's bottom (left) or from its top.
        /// </summary>
        private static void Shift(ArrayNoggings array, double distance)
        {
            array.Offset += array.ArrayDirection.IsFromTop() ? -distance : distance;
        }

        /// <summary>
        /// The nogging selected, or else picked, with its host and frame; null when none is or it belongs to no
        /// frame.
        /// </summary>
        private static WallAndFrames PickNogging(UIDocument uiDoc, out FamilyInstance nogging)
        {
            WallAndFrames hostAndFrame = StudSelectionManager.GetSingleFrameFromStud(uiDoc, out nogging,
                FramingLocalizationUtils.GetString("messageSelectHorizontalElement"), MultiHostAllignService.GetNoggingToAlignSelectionFilter(), false);
            return hostAndFrame?.Frames?.Count > 0 ? hostAndFrame : null;
        }

        /// <summary>
        /// The row's settings become the frame's configuration of the row, so that the update keeps them, and the
        /// frame is updated. Cancelled when the user stopped the update.
        /// </summary>
        private static Result KeepAndUpdate(FramingHost frameHost, TotalFrame frame, NoggingsManager manager)
        {
            var configuration = frame.GetDefaultFrameInfo();
            int row = frame.NoggingManagers.Managers.IndexOf(manager);
            if (row >= 0)
            {
                configuration.NoggingsConfiguration.Noggings[row] = manager.Settings;
            }
            else
            {
                configuration.VerticalNoggingsConfiguration.Noggings[frame.VerticalNoggingManagers.Managers.IndexOf(manager)] = manager.Settings;
            }

            return FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame, true) ? Result.Cancelled : Result.Succeeded;
        }
    }
}

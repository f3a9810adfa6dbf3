using System;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.Collisions.CollisionsManager;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>
    /// Takes straight beams that belong to no frame into one frame as its horizontal additional
    /// elements (added as external elements): the frame splits the studs they cross, as it does at
    /// its own horizontal additional elements, and leaves the beams themselves where they are.
    /// </summary>
    public class ExternalHorizontalAdditionalElementService
    {
        private readonly UIDocument _uiDoc;

        public ExternalHorizontalAdditionalElementService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// The selected beams of no frame (or those picked), then a member or host of the frame
        /// to take them: each beam becomes an external horizontal additional element of the
        /// frame, splitting the studs it crosses (on a sloped frame, splitting them vertically
        /// when asked), and the frame is updated. Cancelled when no beam or no frame is picked.
        /// </summary>
        public Result PromtToAddExternalElements(bool splitCrossedStudsVertically)
        {
            var beams = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, new NonFrameLineBasedBeamSelectionFilter(),
                Localization.GetString("globalMessageSelectExternalSplitingElements"));
            SelectionUtils.ClearSelection(_uiDoc);
            var frameAndHost = beams.Any() ? WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, true, false) : null;
            if (frameAndHost == null)
            {
                return Result.Cancelled;
            }

            var frame = frameAndHost.Frames[0];
            frame.InitAdditionalManagerIfEmpty();
            foreach (var beam in beams)
            {
                var element = new AdditionalElementCreateData(frame.AdditionalElementsManager.AdditionalHorizontalElementSettings)
                {
                    AddType = AdditionalElementType.Horizontal,
                    Number = 1,
                    NumberInGroup = 1,
                    GroupUid = Guid.NewGuid().ToString(),
                    HorizontalAdditionalElementType = AdditionalHorizontalElementType.AddedAsExternalElement,
                    SplitCrossedStuds = true,
                    SplitCrossedStudsVertically = splitCrossedStudsVertically,
                };
                element.InitAndSetCurve(beam.GetLocationCurveLine());
                element.CreatedSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(beam));
                frame.AdditionalElementsManager.Horizontal.Add(element);
                StudInfo.PersistOn(beam, frameAndHost.FrameHost.UniqueId, string.Empty);
            }

            FramingUpdater.GetUpdaterForFrame(frameAndHost.FrameHost, frame).UpdateFrame(frame);
            return Result.Succeeded;
        }

        /// <summary>
        /// The selected external horizontal additional elements (or those picked) leave their
        /// frames, which are updated; with delete, their beams leave the model too, otherwise the
        /// beams stay as beams of no frame. Cancelled when none is picked.
        /// </summary>
        public Result PromtToRemoveExternalElements(bool delete)
        {
            var filter = new ExternalAdditionalElementInFrameSelectionFilter();
            var beams = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc, filter, Localization.GetString("globalMessageSelectExternalElement"));
            SelectionUtils.ClearSelection(_uiDoc);
            foreach (var beam in beams)
            {
                var frame = filter.GetFrame(beam);
                var frameHost = beam.GetFramedHostObjectFromStud();
                frame.AdditionalElementsManager.Horizontal.Remove(ExternalAdditionalElementInFrameSelectionFilter.GetAdditionalExternal(frame, beam));
                if (delete)
                {
                    DocumentUtils.DeleteElement(beam);
                }
                else
                {
                    StudInfo.Remove(beam);
                }

                FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
            }

            return beams.Any() ? Result.Succeeded : Result.Cancelled;
        }
    }
}

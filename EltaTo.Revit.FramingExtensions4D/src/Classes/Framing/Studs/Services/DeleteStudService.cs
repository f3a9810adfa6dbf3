/*
 * Deletes framing members the user picks in a frame. Each member is handled in one of two ways:
 * its framing beam is tagged with a persistent delete flag and the element is removed, or it is a
 * special case (a copied external free stud or a grouped additional vertical stud) and goes to its
 * own removal path. The three prompt methods differ only in the selection filter. Each hands its
 * frame/element pairs to DeleteElements, which updates and persists each frame.
 * GetVerticalFrameSegment maps a selected element to its vertical segment and is also used by the
 * flip service. The settings helpers read, apply and copy the delete flag on FramingBeam objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class DeleteStudService
    {
        /// <summary>
        /// Settings key stored on a FramingBeam. DeleteElements sets it to true, and
        /// DeleteStudIfHasDeleteSetting and TransferDeleteStudSettings read it.
        /// </summary>
        public const string DeletedStudSettingKey = "DeleteThisElement";

        /// <summary>
        /// Lets the user pick only vertical studs or joists. The picked elements come back grouped
        /// per frame host and frame before deletion.
        /// </summary>
        public static Result PromtToDeleteStuds(UIDocument uiDoc)
        {
            var selectedStudsByFrame = WallStudSelectionManager.GetSelectedStudsWithFramePairs(
                uiDoc, new OnlyVerticalStudOrJoistSelectionFilter(),
                FramingLocalizationUtils.GetString("messageSelectStud"));
            return DeleteElements(uiDoc, selectedStudsByFrame);
        }

        /// <summary>
        /// Same flow as PromtToDeleteStuds, but the selection filter accepts any frame element.
        /// </summary>
        public static Result PromtToDeleteFrameElements(UIDocument uiDoc)
        {
            var selectedStudsByFrame = WallStudSelectionManager.GetSelectedStudsWithFramePairs(
                uiDoc, new AnyFrameElementSelectionFilter(),
                FramingLocalizationUtils.GetString("messageSelectStud"));
            return DeleteElements(uiDoc, selectedStudsByFrame);
        }

        /// <summary>
        /// Selection here is limited to noggings and plate segments, checked against cached frames
        /// by PromptToGetFrameElement.
        /// </summary>
        public static Result PromtToDeletePlatesAndBnb(UIDocument uiDoc)
        {
            var selectedStudsByFrame = PromptToGetFrameElement(uiDoc);

            return DeleteElements(uiDoc, selectedStudsByFrame);
        }

        /// <summary>
        /// For each selected element, the special cases are tried first. Otherwise the element's
        /// segment is looked up, its beam is flagged and the element is deleted. Each frame is
        /// persisted on its host's main layer after all of its elements are handled. Returns
        /// Succeeded whenever the selection was non-empty, even if no element matched a segment,
        /// and Failed on an empty selection.
        /// </summary>
        private static Result DeleteElements(UIDocument uiDoc, List<WallStudSelectionManager.FrameHostAndStudsWithFrame> selectedStudsByFrame)
        {
            foreach (var frameHostData in selectedStudsByFrame)
            {
                foreach (var stud in frameHostData.StudsInFrames)
                {
                    var selectedFrame = stud.Item2;
                    // Pairs whose frame could not be resolved are skipped entirely, including the
                    // persist step.
                    if (selectedFrame != null)
                    {
                        foreach (var selectedStud in stud.Item1)
                        {
                            // A true result means a special-case path already removed the element,
                            // so the generic segment handling must not run for it.
                            if (SecialCasesDeleteElement(uiDoc, selectedFrame, selectedStud)) continue;
                            var frameVerticalSegment = selectedFrame.FindAnySegmentByBeamUid(selectedStud.UniqueId);
                            if (frameVerticalSegment != null)
                            {
                                // Only the beam of the picked element is flagged when the manager
                                // finds it by UniqueId. If no beam has that id, every beam of the
                                // profile curve is flagged instead, so the whole segment is
                                // treated as deleted.
                                var frameBeam = frameVerticalSegment?.ProfileCurve?.FramingBeamsMngr?.Find(selectedStud.UniqueId);
                                if (frameBeam != null)
                                {
                                    frameBeam.SetSetting(DeletedStudSettingKey, true);
                                }
                                else if (frameVerticalSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                                {
                                    frameVerticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x=>{ x.SetSetting(DeletedStudSettingKey, true);});
                                }
                                DocumentUtils.DeleteElement(uiDoc.Document, selectedStud);
                                // In full-update mode the frame is regenerated after every deleted
                                // element. A true result from UpdateFrame ends the whole command
                                // with Failed at once, and the current frame is then not
                                // persisted. With short updates enabled, only the persist below
                                // runs.
                                if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible &&
                                    FramingUpdater.GetUpdaterForFrame(frameHostData.FrameHost, stud.Item2).UpdateFrame(stud.Item2, true))
                                {
                                    return Result.Failed;
                                }
                            }
                        }

                        // Persisting after the loop stores the delete flags set above on the host,
                        // once per frame rather than once per element.
                        selectedFrame.PersistOn(frameHostData.FrameHost, selectedFrame.LayerInfo.MainLayer);
                    }
                }
            }

            if (selectedStudsByFrame.Any()) return Result.Succeeded;
            return Result.Failed;
        }

        /// <summary>
        /// Returns true when the element belongs to a copied external free stud or to an additional
        /// vertical stud group and was handled here.
        /// </summary>
        private static bool SecialCasesDeleteElement(UIDocument uiDoc, TotalFrame selectedFrame, FamilyInstance selectedStud)
        {
            // Copied external free studs: the element is dropped from the copied list, and all
            // beams of its profile curve are removed from the document.
            var externalBeamBeam = selectedFrame.FindExternalFreeStudSegmentByBeamUid(selectedStud.UniqueId, selectedFrame.ExternalAdditionalFrameElements?.CopiedFrameElements);
            if (externalBeamBeam != null)
            {
                selectedFrame.ExternalAdditionalFrameElements?.CopiedFrameElements.Remove(selectedStud);
                externalBeamBeam.ProfileCurve.RemoveAllBeams(uiDoc.Document);
                return true;
            }

            var additionalVerticalStudCreateData = selectedFrame.SearchAdditionalVerticalStudCreateData(selectedStud.UniqueId);
            if (additionalVerticalStudCreateData != null)
            {
                //Подняли всю группу если выбранный элемент в ней есть
                var mainAdditionalStudCreateData = AdditionalElementManager
                    .GetMainGroupElementAdditionalStud(selectedFrame, additionalVerticalStudCreateData);

                // Marking the group's main element requests deletion of the whole group, not just
                // the picked stud.
                mainAdditionalStudCreateData.DeleteGroup = true;

                // The group handed to the updater holds every vertical create data that shares the
                // main element's GroupUid. It is keyed by the GroupUid of the picked element's own
                // data.
                var additionalVerticalCreateDatas = selectedFrame.AdditionalElementsManager?.Vertical?.FindAll(x => x.GroupUid == mainAdditionalStudCreateData.GroupUid);
                var groupByGroupUid = new MyGrouping<string, AdditionalVerticalCreateData>(additionalVerticalStudCreateData.GroupUid, additionalVerticalCreateDatas);
                AdditionalStudUpdater.DeleteAdditionalVerticalGroupIfDeleteNeeded(selectedFrame, groupByGroupUid, uiDoc.Document);
                return true;
            }

            return false;
        }

        private static List<WallStudSelectionManager.FrameHostAndStudsWithFrame> PromptToGetFrameElement(UIDocument uiDoc)
        {

            var selectedFrame = WallStudSelectionManager.GetSelectedStudsWithFramePairs(
                uiDoc, new CachedFramesFilterWithExistsInFramePredicate((frame, element) => frame.FindNoggingsByBeamUid(element.UniqueId) != null
                                                                                              || frame.SearchAnyPlateSegmentByBeamUid(element.UniqueId) != null),
                FramingLocalizationUtils.GetString("messageSelectPlate"));

            return selectedFrame;
        }



        /// <summary>
        /// Convenience overload that excludes support studs and discards the move-and-pin flag.
        /// </summary>
        public static IProfileCurve GetVerticalFrameSegment(TotalFrame selectedFrame, FamilyInstance selectedStud, bool acceptSplitedStuds = false, bool acceptRidges = false, bool acceptVerticalNoggings = false)
        {
            return GetVerticalFrameSegment(selectedFrame, selectedStud, out _, acceptSplitedStuds, false, acceptRidges, acceptVerticalNoggings);
        }

        /// <summary>
        /// Tries the frame's lookups in a fixed order and stops at the first hit: regular vertical
        /// studs, then bottom and top cripple studs. After those come split beams, additional
        /// vertical support studs, top then bottom ridge studs, and vertical noggings, each only
        /// when its accept flag is true. isSimpleMoveAndPin reports that the result came from the
        /// split-beam or support-stud branch.
        /// </summary>
        public static IProfileCurve GetVerticalFrameSegment(TotalFrame selectedFrame, FamilyInstance selectedStud, out bool isSimpleMoveAndPin, bool acceptSplitedStuds = false, bool acceptVerticalSupportStuds = false, bool acceptRidges = false, bool acceptVerticalNoggings = false)
        {
            isSimpleMoveAndPin = false;
            var verticalFrameSegment =
                selectedFrame.SearchVerticalStud(selectedStud.UniqueId);
            if (verticalFrameSegment == null)
            {
                verticalFrameSegment =
                    selectedFrame.SearchBottomCrippleStuds(selectedStud.UniqueId);
            }

            if (verticalFrameSegment == null)
            {
                verticalFrameSegment =
                    selectedFrame.SearchTopCrippleStuds(selectedStud.UniqueId);
            }

            if (verticalFrameSegment == null & acceptSplitedStuds)
            {
                var splitedBeamSegment =
                    VerticalFreeNoggingsFromHorSplitter.GetSplitedBeamSegmentBySplitedBeamSplitUid(selectedFrame,
                        selectedStud.UniqueId);
                if (splitedBeamSegment != null)
                {
                    // A split beam segment is converted to a vertical frame segment around the
                    // picked element. Callers that see the flag pin the element after handling it.
                    verticalFrameSegment = VerticalFrameSegment.Convert(selectedStud,
                        splitedBeamSegment);
                    isSimpleMoveAndPin = true;
                }
            }


            if (verticalFrameSegment == null & acceptVerticalSupportStuds)
            {
                verticalFrameSegment = selectedFrame.SearchAdditionalVerticalSupportStud(selectedStud.UniqueId);
                if (verticalFrameSegment != null)
                {
                    verticalFrameSegment = VerticalFrameSegment.Convert(selectedStud,
                        verticalFrameSegment);
                }
                // The flag is set whenever this branch runs, whether or not a support stud was
                // found.
                isSimpleMoveAndPin = true;
            }

            if (verticalFrameSegment == null &
                acceptRidges)
            {
                verticalFrameSegment =
                selectedFrame.SearchTopRidgeStudsByBeamUid(selectedStud.UniqueId);
                if (verticalFrameSegment == null)
                {
                    verticalFrameSegment =
                    selectedFrame.SearchBottomRidgeStudsByBeamUid(selectedStud.UniqueId);
                }


                if (verticalFrameSegment != null)
                {
                    // Ridge segments are converted with the picked element's UniqueId passed in as
                    // well.
                    verticalFrameSegment = VerticalFrameSegment.Convert(selectedStud, 
                        verticalFrameSegment, selectedStud.UniqueId);
                }
            }

            if (verticalFrameSegment == null & acceptVerticalNoggings)
            {
                // Vertical noggings are returned as found, without conversion.
                verticalFrameSegment = selectedFrame.SearchVerticalNoggingsByBeamUid(selectedStud.UniqueId);
            }

            return verticalFrameSegment;
        }

        #region Settings

        /// <summary>
        /// A member with the delete setting loses its beams in the model (the member alone, as no
        /// profile curve is given).
        /// </summary>
        public static bool DeleteStudIfHasDeleteSetting(FramingBeam fb, Document doc)
        {
            return DeleteStudIfHasDeleteSetting(fb, doc, null, true);
        }

        /// <summary>
        /// Acts only when fb carries a true delete flag. With onlyFramingBeam, the member's own
        /// beams are removed. Otherwise all beams of profileCurve are removed, and a null
        /// profileCurve leaves everything in place and returns false. A true result means something
        /// was removed.
        /// </summary>
        public static bool DeleteStudIfHasDeleteSetting(FramingBeam fb, Document doc, ProfileCurve profileCurve, bool onlyFramingBeam = false)
        {
            if (fb != null && fb.GetBoolSetting(DeletedStudSettingKey))
            {
                if (onlyFramingBeam)
                {
                    fb.RemoveAll(doc);
                    return true;
                }
                if (profileCurve != null)
                {
                    profileCurve.RemoveAllBeams(doc);
                    return true;
                }
            }

            return false;
        }

        public static void TransferDeleteStudSettings(FramingBeam from, FramingBeam to)
        {
            // Copies only when the source has the key at all. The stored bool is copied as it is,
            // so a false flag stays false. A missing Settings dictionary on the target is created
            // first.
            if (@from?.HasSetting(DeletedStudSettingKey) == true && to != null)
            {
                if (to.Settings == null) to.Settings = new Utilities.SerializationUtils.SerializableDictionary<string, object>();
                to.SetSetting(DeletedStudSettingKey, @from.GetBoolSetting(DeletedStudSettingKey));
            }
        }

        #endregion

    }
}

/*
 * Removes copied frame elements from frames, deletes them from the model and then rebuilds the
 * frames. PromptToRestoreDeletedStuds clears the whole copied-element repository of every frame
 * returned by GetHostsAndFramesFromStudOrHost. PromptToRestoreSelectedDeletedStuds narrows this to
 * picked studs that pass DeleteSelectedCopiedElementsFilter, puts them in the UI selection, then
 * looks up frames through uiDoc and removes only the matching copies. In both methods, each
 * changed frame is persisted on its host's main layer and updated unless the short-update setting
 * is on; a true result from UpdateFrame stops the command with Failed.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using EltaTo.ElementUtils;
using System.Collections.Generic;
using System.Linq;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.Collisions.CollisionsManager;
using static EltaTo.Revit.FramingExtensions4D.Classes.Selection.FramedHostObjectSelectionManager;
using static EltaTo.Revit.FramingExtensions4D.Classes.Selection.WallStudSelectionManager;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class DeleteCopiedElementService
    {
        public static Result PromptToRestoreDeletedStuds(UIDocument uiDoc)
        {
            // The flag arguments are positional; only the last one is true, unlike the default
            // call in PromptToRestoreSelectedDeletedStuds.
            var hostAndFramesToOpenings = GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true);
            foreach (var item in hostAndFramesToOpenings)
            {
                foreach (var framePair in item.Frames)
                {
                    if (framePair.ExternalAdditionalFrameElements != null)
                    {
                        // All copies are deleted from the document before the repository is
                        // replaced with an empty one, so the saved frame refers to none of them.
                        FrameDeleter.Delete(framePair.ExternalAdditionalFrameElements.CopiedFrameElements, uiDoc.Document);
                        framePair.ExternalAdditionalFrameElements.CopiedFrameElements = new CopiedFrameElementsRepository();
                        framePair.PersistOn(item.FrameHost, framePair.LayerInfo.MainLayer);

                        // Returning here leaves later frames untouched, while earlier frames stay
                        // cleared and saved.
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(item.FrameHost, framePair).UpdateFrame(framePair, true))
                        {
                            return Result.Failed;
                        }
                    }
                }
            }

            // Also returns Succeeded when no frame had external elements.
            return Result.Succeeded;
        }

        public static ISelectionFilter DeleteSelectedCopiedElementsFilter()
        {
            ISelectionFilter framesInHostObjectFilter = new FrameHostStudSelectionFilter();
            ISelectionFilter openingFilter = new OpeningSelectionFilter(true);
            ISelectionFilter filteredSelectedHostObject = new FramedPartSelectionFilter(false);
            ISelectionFilter framedHostObjectFilter = new PartInHostObjectFilter();

            // A stud passes if any of the four filters accepts it. The same filter also screens
            // the studs in PromptToRestoreSelectedDeletedStuds.
            return new LogicalOrSelectionFilter(framesInHostObjectFilter, openingFilter, filteredSelectedHostObject, framedHostObjectFilter);
        }

        public static Result PromptToRestoreSelectedDeletedStuds(UIDocument uiDoc, List<FrameHostAndStudsWithFrame> hostsAndStudsWithFrames = null)
        {
            var filter = DeleteSelectedCopiedElementsFilter();

            // A caller-supplied list skips the prompt but is still filtered below.
            hostsAndStudsWithFrames = hostsAndStudsWithFrames ?? GetSelectedStudsWithFramePairs(uiDoc, filter, FramingLocalizationUtils.GetString("messageSelectStudInAdditional"));
            // Studs from every host and frame are flattened into one list. Elements that are no
            // longer valid in the document are dropped before the filter is asked.
            var studsToRestore = hostsAndStudsWithFrames.SelectMany(x => x.StudsInFrames.SelectMany(y => y.Item1))
                                                        .Where(x => x.IsValidObject && filter.AllowElement(x)).ToList();

            if (!studsToRestore.Any())
                return Result.Failed;
            
            // The chosen studs become the UI selection before GetHostsAndFramesFromStudOrHost is
            // called with uiDoc.
            SelectionUtils.SelectElements(uiDoc, studsToRestore, false);

            var hostAndFramesToOpenings = GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "");
            foreach (var item in hostAndFramesToOpenings)
            {
                foreach (var framePair in item.Frames)
                {
                    if (framePair.ExternalAdditionalFrameElements != null)
                    {
                        // Copies are matched to the chosen studs by ElementId. For example, with
                        // studs 10 and 12 chosen and copies 10 and 11 in the repository, only 10
                        // is removed.
                        var deletedElements = framePair.ExternalAdditionalFrameElements.CopiedFrameElements.GetAllBeams(uiDoc.Document)
                                                                              .Where(x => studsToRestore.Any(y => x.Id == y.Id)).ToList();
                        // ToList never yields null, so this check skips frames that have no
                        // matching copy.
                        if (deletedElements?.Count == 0)
                            continue;

                        foreach (var deletedElement in deletedElements)
                        {
                            // Each copy is removed from the repository first, then deleted from
                            // the document, and the frame is persisted last.
                            framePair.ExternalAdditionalFrameElements.CopiedFrameElements.Remove(deletedElement);
                        }

                        FrameDeleter.Delete(deletedElements, uiDoc.Document);

                        framePair.PersistOn(item.FrameHost, framePair.LayerInfo.MainLayer);

                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(item.FrameHost, framePair).UpdateFrame(framePair, true))
                        {
                            return Result.Failed;
                        }
                    }
                }
            }
            // The selection is cleared only on this path; the early Failed returns leave the studs
            // selected.
            SelectionUtils.ClearSelection(uiDoc);
            return Result.Succeeded;
        }

    }
}

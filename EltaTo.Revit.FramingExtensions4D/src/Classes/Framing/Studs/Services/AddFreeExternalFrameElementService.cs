/*
 * Attaches non-frame elements (plain line-based beams, copied frame elements, columns) to one
 * frame as added external free elements, and detaches them again. Adding takes the current
 * selection that passes the filter, or else prompts repeatedly; it then resolves one frame and
 * host through WallStudSelectionManager, adds every element, and persists the frame once. Removing
 * handles one element at a time: it finds the element's frame through the selection filter and its
 * host through the element, removes it, and persists that frame after each removal.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.Collisions.CollisionsManager;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class AddFreeExternalFrameElementService
    {
        private readonly UIDocument _uiDoc;
        public AddFreeExternalFrameElementService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result PromtToAddExternalFreeFrameElement()
        {
            var selection = new List<Element>();
            // An element passes if any one of the three filters accepts it.
            ISelectionFilter filter = new LogicalOrSelectionFilter(new NonFrameLineBasedBeamSelectionFilter(),
                                                                                         new CopiedFrameElementFilter(),
                                                                                         new EltaTo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Columns
                                                                                        }));

            var elements = SelectionUtils.GetElementsFromSelection(_uiDoc, filter);


            // The pre-selection is used when it holds any matching element; only an empty one
            // starts the prompt loop.
            if (!elements.Any())
            {
                // Prompting repeats until the prompt returns null. An element picked twice is kept
                // once, compared by Id.
                while (true)
                {
                    Element singleSelected = SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter, Localization.GetString("globalMessageSelectExternalSplitingElements"));



                    if (singleSelected is null)
                        break;

                    if (selection.All(x => x.Id != singleSelected.Id))
                        selection.Add(singleSelected);
                }
            }
            else
            {
                selection = elements;
            }

            if (selection.Any())
            {
                // The frame is looked up only after something was picked. With no elements or no
                // frame, the command returns Failed and nothing is written.
                var frameAndHost = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc);
                if (frameAndHost != null)
                {
                    // Only the first frame of the resolved host is used.
                    var frame = frameAndHost.Frames[0];
                    foreach (var item in selection)
                    {
                        AddExternalFreeElement(frame, frameAndHost.FrameHost, item);
                    }

                    // One persist covers all the added elements.
                    frame.PersistOn(frameAndHost.FrameHost, frame.LayerInfo.MainLayer);

                    return Result.Succeeded;
                }
            }

            return Result.Failed;
        }
        public Result PromtToRemoveExternalFreeFrameElement(Element customSingleSelected = null, AddedExternalFreeFrameelementSelectionFilter externalAdditionalFilter = null)
        {
            // Without a supplied filter, a default one both restricts the picks and supplies each
            // element's frame through GetFrame.
            externalAdditionalFilter = externalAdditionalFilter ?? new AddedExternalFreeFrameelementSelectionFilter();
            bool removed = false;
            // Each pass removes one element. The loop ends on a null pick, an element with no
            // frame or host, or any exception, and earlier removals stay persisted.
            while (true)
            {
                try
                {
                    // When customSingleSelected is given, it is used on every pass instead of
                    // prompting.
                    var selectedElement = customSingleSelected ?? SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, externalAdditionalFilter, Localization.GetString("globalMessageSelectExternalElement"));
                    if (selectedElement is null)
                        break;

                    var frame = externalAdditionalFilter.GetFrame(selectedElement);
                    if (frame is null)
                        break;

                    var frameHost = selectedElement.GetFramedHostObjectFromStud();
                    if (frameHost is null)
                        break;

                    frame?.ExternalAdditionalFrameElements.AddedExternalFrameElements.Remove(selectedElement);
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);

                    removed = true;
                }
                catch { break; }
            }

            // Returns Succeeded if at least one element was removed before the loop stopped.
            if (removed)
            {
                return Result.Succeeded;
            }
            return Result.Failed;

        }
        /// <summary>
        /// Does nothing when the frame or its ExternalAdditionalFrameElements is null; a missing
        /// repository is created first. The element is stored with the
        /// AddedExternalFreeFrameElement type and gets stud info holding the host's UniqueId and an
        /// empty second value.
        /// </summary>
        private static void AddExternalFreeElement(TotalFrame frame, 
                                                  FramingHost frameHost,
                                                  Element copiedFrameElement)
        {
            if(frame?.ExternalAdditionalFrameElements != null)
            {
                if(frame.ExternalAdditionalFrameElements.AddedExternalFrameElements is null)
                    frame.ExternalAdditionalFrameElements.AddedExternalFrameElements = new CopiedFrameElementsRepository();

                frame.ExternalAdditionalFrameElements.AddedExternalFrameElements?.Add(copiedFrameElement, StudType.AddedExternalFreeFrameElement);
                StudInfo.PersistOn(copiedFrameElement, frameHost.UniqueId, string.Empty);
            }
        }
    }
}

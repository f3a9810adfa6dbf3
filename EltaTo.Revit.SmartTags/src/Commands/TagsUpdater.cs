/*
 * Re-creates smart tags in the active view from the tag groups stored on that view, either for all
 * groups or only for those holding tags the user selects. UpdateTags works in one transaction: it
 * narrows the groups when asked, removes their stored records, then for each group restores its
 * tagging configuration, resolves its elements in the host or a linked model, and tags them in the
 * active view. If the transaction is disposed without Commit, Revit rolls back the record removals
 * too.
 */
namespace EltaTo.Revit.SmartTags.Commands;

using System.Collections.Generic;
using System.Linq;

using Ac.Mui;

using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters;
using EltaTo.Revit.FramingDimensioning.DataAccess;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Utilities.Extensions;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

public static class TagsUpdater
{
    public static void UpdateTags(UIApplication uiApp, bool updateSelectedTags = false)
    {
        // 3D views are refused with an error message before anything is read or changed.
        if (uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.ThreeD)
        {
            var messageHelper = new DefaultMessenger();
            messageHelper.ShowError(Localization.GetString("messageCannotTagIn3dViews"), Localization.GetString("captionTaggingFailed"));
            return;
        }

        ViewTagGroupsPersister viewTagGroupsPersister = new(uiApp.ActiveUIDocument.ActiveView, null);
        var tagGroups = viewTagGroupsPersister.Get();
        if (tagGroups.Count == 0)
        {
            return;
        }

        using Transaction transaction = new(uiApp.ActiveUIDocument.Document, Localization.GetString("tagElementsInView"));
        transaction.Start();
        UpdateTagGroupsBySelectedTag(uiApp, updateSelectedTags, viewTagGroupsPersister, tagGroups);

        SmartTagsCreator smartTagsCreator = new();
        // When updating everything, all stored groups are removed here; in selected mode only the
        // matched groups were removed before this point.
        if (!updateSelectedTags)
        {
            viewTagGroupsPersister.DeleteAll();
        }

        Dictionary<string, RevitLinkInstance>? linkDocs = null;
        foreach (var tagGroup in tagGroups)
        {
            smartTagsCreator.SetTaggingConfiguration(tagGroup.ConfigID);
            List<Element> elementsToTag = new();
            // The link lookup is built once, on the first group that refers to an element in a
            // linked document.
            if (linkDocs == null && tagGroup.ElementsInDocument.Any(x => !string.IsNullOrEmpty(x.DocumentId)))
            {
                linkDocs = ElementOrLinkedElement.GetRevitLinkedDocuments(uiApp.ActiveUIDocument.Document);
            }

            foreach (var elementInDocument in tagGroup.ElementsInDocument)
            {
                Element? elToTag = null;
                // An empty DocumentId means the element is in the host; otherwise it is looked up
                // in the link with that id, and elements whose link or element cannot be found are
                // skipped.
                if (string.IsNullOrEmpty(elementInDocument.DocumentId))
                {
                    elToTag = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, elementInDocument.ElementId);
                }
                else if (linkDocs != null && linkDocs.ContainsKey(elementInDocument.DocumentId))
                {
                    elToTag = linkDocs[elementInDocument.DocumentId].GetLinkDocument().GetElement(ElementIdWrapper.Create(elementInDocument.ElementId));
                }

                if (elToTag != null)
                {
                    elementsToTag.Add(elToTag);
                }
            }

            List<View> views = new() { uiApp.ActiveUIDocument.ActiveView };
            smartTagsCreator.FindElementsToTagAndTag(
                views, null, null, uiApp.ActiveUIDocument, elementsToTag, null, null);
        }

        transaction.Commit();
    }

    private static void UpdateTagGroupsBySelectedTag(
        UIApplication uiApp,
        bool updateSelectedTags,
        ViewTagGroupsPersister persister,
        List<DimensionGroup> tagGroups)
    {
        if (updateSelectedTags)
        {
            if (!TagElementsSelection(uiApp, out List<Element> preselectedTagElements))
            {
                // Cancelling the pick empties the groups, so the caller tags nothing and commits
                // an empty transaction.
                tagGroups.Clear();
                return;
            }

            // Runs backwards so RemoveAt does not shift groups still to visit; groups with no
            // selected tag are dropped, and matched ones lose their stored record.
            for (int i = tagGroups.Count - 1; i >= 0; i--)
            {
                if (!SearchForTagGroups(tagGroups, preselectedTagElements, i))
                {
                    tagGroups.RemoveAt(i);
                }
                else
                {
                    persister.Delete(tagGroups[i].ID);
                }
            }
        }
    }

    private static bool SearchForTagGroups(List<DimensionGroup> tagGroups, List<Element> preselectedTagElements, int i)
    {
        // Dimensions holds stored tag ids, compared with each selected element's id as an integer.
        // Matched elements leave the shared list, so a tag claims only the first group checked,
        // the one with the highest index; e.g. tag 7 stored in groups 1 and 3 updates only group
        // 3.
        return tagGroups[i].Dimensions.Any(x =>
        {
            var elements = preselectedTagElements.Where(y => y.Id.IntOrLong() == x);

            if (elements.Count() > 0)
            {
                var elementsList = elements.ToList();
                foreach (var el in elementsList)
                {
                    preselectedTagElements.Remove(el);
                }

                return true;
            }

            return false;
        });
    }

    private static bool TagElementsSelection(UIApplication uiApp, out List<Element> preselectedTagElements)
    {
        preselectedTagElements = null;
        ISelectionFilter typeFilter = new TypeSelectionFilter<IndependentTag>();
        ElementPicker picker = new(
        uiApp.ActiveUIDocument,
        new ComposedByAndSelectionFilter(new[] { typeFilter }));

        // Preselected tags are used as they are; only when there are none is the user prompted to
        // pick one.
        if (!picker.GetSelected().Any())
        {
            var selectedElement = picker.PickElementWithStatusPromptMessage(Localization.GetString("SelectTagToUpdate"));
            if (selectedElement == null)
            {
                return false;
            }

            // The picked tag becomes the document selection, where preselected tags would be,
            // before Provide builds the list.
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { selectedElement.Id });
        }

        preselectedTagElements = picker.Provide().ToList();
        return true;
    }
}

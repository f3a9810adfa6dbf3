/*
 * Removes stored tag groups from the active view in one of three modes: every group, the group for
 * a given configuration GUID, or only the groups holding tags the user selected. Start rejects 3D
 * views and, in selected mode, gathers the selection first. It then opens a transaction only if
 * none is open, reads the view's groups, deletes according to the mode and commits. Because
 * selection comes before the transaction, a cancelled pick leaves the document untouched.
 */
using Ac.Mui;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Utilities.Extensions;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.SmartTags.Commands;

public class DeleteTagsInView : ICommandStart
{
    private bool _deleteOnlyForSelectedTagGroups;
    /// <summary>
    /// Guid.Empty means no configuration was given. The bool constructor leaves it empty and the
    /// Guid constructor leaves the bool false, so the selected-only mode and the configuration mode
    /// never combine.
    /// </summary>
    private readonly Guid _tagConfigGuid = Guid.Empty;

    public DeleteTagsInView(bool deleteOnlyForSelectedTagGroups = false)
    {
        _deleteOnlyForSelectedTagGroups = deleteOnlyForSelectedTagGroups;
    }

    public DeleteTagsInView(Guid tagConfigGuid)
    {
        _tagConfigGuid = tagConfigGuid;
    }

    public Result Start(UIApplication uiApp)
    {
        if (uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.ThreeD)
        {
            new DefaultMessenger().ShowError(
                Localization.GetString("messageCannotTagIn3dViews"),
                Localization.GetString("captionTaggingFailed"));
            return Result.Failed;
        }

        ElementPicker elementsProvider = null;
        if (_deleteOnlyForSelectedTagGroups)
            if (TagElementsSelection(uiApp, out elementsProvider) == Result.Cancelled)
                return Result.Cancelled;

        var vtgp = new ViewTagGroupsPersister(uiApp.ActiveUIDocument.ActiveView, null);

        Transaction ts = null;
        if (!uiApp.ActiveUIDocument.Document.IsModifiable)
        {
            ts = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("deleteTagsInView"));
            ts.Start();
        }

        var tg = vtgp.Get();

        if (_deleteOnlyForSelectedTagGroups)
        {
            DeleteSelectedTagGroup(uiApp, vtgp, tg, elementsProvider);
        }
        else
        { 
            // With the default constructor _tagConfigGuid is Empty, so this always falls through
            // to DeleteAll.
            if (_tagConfigGuid != Guid.Empty && tg.Any(x => x.ID != Guid.Empty))
                vtgp.Delete(_tagConfigGuid);
            else
                vtgp.DeleteAll();
        }

        if (ts != null) ts.Commit();
        
        return Result.Succeeded;
    }

    private static Result TagElementsSelection(UIApplication uiApp, out ElementPicker elementsProvider)
    {
        ISelectionFilter[] typeFilters =
        {
            new TypeSelectionFilter<IndependentTag>()
        };

        elementsProvider = new ElementPicker(uiApp.ActiveUIDocument,
            new ComposedByAndSelectionFilter(typeFilters));

        // When nothing is preselected, the user picks one element, and it becomes the current UI
        // selection for the later Provide call in DeleteSelectedTagGroup.
        if (!elementsProvider.GetSelected().Any())
        {
            Element element = elementsProvider.PickElementWithStatusPromptMessage(
                Localization.GetString("SelectTagToDelete"));
            // A null pick counts as the user backing out, so Start returns Cancelled before any
            // transaction exists.
            if (element == null) return Result.Cancelled;
            uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> {element.Id});
        }

        return Result.Succeeded;
    }


    private static void DeleteSelectedTagGroup(UIApplication uiApp, ViewTagGroupsPersister viewTagGroupsPersister,
        List<DimensionGroup> tg, ElementPicker elementsProvider)
    {
        List<Element> preselectedTagElements = elementsProvider.Provide().ToList();

        // Walks the groups from last to first and removes each matched tag element from the
        // working list, so a tag claimed by a later group no longer triggers an earlier one. Any
        // stops at the first matching dimension, so only that dimension's elements are removed.
        // Example: selected tags 10 and 20, group A {10} at index 0 and group B {10, 20} at index
        // 1. B matches on 10 and is deleted, and 10 leaves the list; A then finds no 10 and is
        // kept.
        for (int i = tg.Count - 1; i >= 0; i--)
        {
            if (tg[i].Dimensions.Any(x =>
                {
                    IEnumerable<Element> dimElementsToCheck =
                        preselectedTagElements.Where(y => y.Id.IntOrLong() == x);
                    IEnumerable<Element> dimElementsToCheckList = dimElementsToCheck.ToList();
                    if (dimElementsToCheckList.Count() > 0)
                    {
                        foreach (Element element in dimElementsToCheckList.ToList())
                        {
                            preselectedTagElements.Remove(element);
                        }
                        
                        return true;
                    }

                    return false;
                }))
            {
                viewTagGroupsPersister.Delete(tg[i].ID);
            }
        }
    }
}

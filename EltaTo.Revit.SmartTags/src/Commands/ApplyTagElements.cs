/*
 * Re-applies one tagging configuration to the active view. It reads the current selection, opens a
 * transaction only when none is open, and lets SmartTagsCreator prepare the tags for that
 * configuration. It then removes the stored tag group left by an earlier run on the same elements,
 * places the tags and commits. The view's stored groups are read before preparation, and the old
 * group is deleted only once preparation has fixed which elements get tagged.
 */
using Ac.Mui;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands.LinkedFiles;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Utilities.Extensions;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.SmartTags.Commands;

public class ApplyTagElements : ICommandStart
{
    private readonly TaggingConfiguration _taggingConfiguration;

    public ApplyTagElements(TaggingConfiguration taggingConfiguration)
    {
        _taggingConfiguration = taggingConfiguration;
    }


    public Result Start(UIApplication uiApp)
    {
        ElementPicker ep = new ElementPicker(uiApp.ActiveUIDocument);

        List<Element> preselectedElements = null;
        // Stays null when nothing is selected, and the null is passed on unchanged to the creator.
        if (ep.GetSelected().Any()) preselectedElements = ep.Provide().ToList();

        Transaction ts = null;
        // IsModifiable is true while a transaction is already open. A caller that runs this inside
        // its own transaction therefore keeps ownership, and this method neither starts nor
        // commits one.
        if (!uiApp.ActiveUIDocument.Document.IsModifiable)
        {
            ts = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("ApplyTagConfiguration"));
            ts.Start();
        }

        List<View> lfa = new List<View> {uiApp.ActiveUIDocument.ActiveView};

        var vtgp = new ViewTagGroupsPersister(uiApp.ActiveUIDocument.ActiveView, null);

        var tagGroups = vtgp.Get();

        var stc = new SmartTagsCreator();
        
        stc.PrepareElementsToTagConfigCashedTagFamilies(lfa, null, 
            uiApp.ActiveUIDocument, preselectedElements, null, _taggingConfiguration);
        
        DeleteOldTagGroupIfUpdate(vtgp, tagGroups, stc);

        stc.TagPreparedTags(null, ts, uiApp.ActiveUIDocument);

        if (ts != null) ts.Commit();

        return Result.Succeeded;
    }


    private void DeleteOldTagGroupIfUpdate(ViewTagGroupsPersister viewTagGroupsPersister,
        List<DimensionGroup> tagGroups, SmartTagsCreator creator)
    {
        List<Element> taggedElements = creator.GetTaggedElements();
            
        // Matches on the configuration ID and on the element IDs in the same order: stored [5, 7]
        // matches tagged [5, 7] but not [7, 5]. Only the first matching group is deleted.
        DimensionGroup tagGroup = tagGroups.FirstOrDefault(x => 
            x.ConfigID == _taggingConfiguration.ID && 
            x.ElementsInDocument.Select(y=>y.ElementId).SequenceEqual(
               taggedElements.Select(y=> y.Id.IntOrLong())));

        if (tagGroup != null)
        {
            viewTagGroupsPersister.Delete(tagGroup.ID);
        }
    }
}

/*
 * Tags the currently selected elements in the active view through SmartTagsCreator, inside a
 * transaction that is started and committed here only when the document is not already modifiable.
 * With an empty selection it shows a message dialog instead, and it reports Succeeded in both
 * cases.
 */
using Ac.Mui;
using EltaTo.CommonControls.UI.DialogService;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.SmartTags.Commands;

public class TagSelectedElements : ICommandStart
{
    public Result Start(UIApplication uiApp)
    {
        ElementPicker elementPicker = new ElementPicker(uiApp.ActiveUIDocument);
        if (elementPicker.GetSelected().Any())
        {
            SmartTagsCreator stc = new SmartTagsCreator();
            // Unlike ApplyTagElements, no TaggingConfiguration is given here; the creator receives
            // the UI application instead.
            stc.SetUiAppForTagConfigSelector(uiApp);

            Transaction ts = null;
            if (!uiApp.ActiveUIDocument.Document.IsModifiable)
            {
                ts = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("TagSelectedElements"));
                ts.Start();
            }

            List<Element> preselectedElements = elementPicker.Provide().ToList();

            List<View> lfa = new List<View> {uiApp.ActiveUIDocument.ActiveView};

            // The same transaction, which may be null, is handed to the creator together with the
            // selected elements.
            stc.FindElementsToTagAndTag(lfa, null, ts, uiApp.ActiveUIDocument, preselectedElements);

            if (ts != null) ts.Commit();
        }
        else
        {
            var dialogService = new MessageDialogService();

            dialogService.ShowOkDialogWithImage(Localization.GetString("smartTags", "Smart Tags."),
                Localization.GetString("noElementsSelected", "Smart Tags."), 
                MessageDialogResult.OK, null);
        }
        
        return Result.Succeeded;
    }
}

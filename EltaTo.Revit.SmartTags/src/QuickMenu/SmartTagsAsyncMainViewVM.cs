/*
 * Supplies the Smart Tags quick menu as a view model. Its task actions open the configuration
 * window, tag, update or delete tags in the active view or for the selection, and, when valid
 * linked documents exist, edit linked-file settings. A static disposed flag, cleared by the
 * constructor and set by Dispose, lets ShowSmartTagsPanel open only one panel at a time. Most
 * actions are static methods that take the UIApplication passed at invocation and delegate to the
 * command classes.
 */
using Ac.Mui;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.Excecutors.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using EltaTo.Revit.SmartTags.Commands.LinkedFiles;
using EltaTo.Revit.SmartTags.ConfigWindows;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using MessageBox = System.Windows.MessageBox;

namespace EltaTo.Revit.SmartTags.QuickMenu;

public class SmartTagsAsyncMainViewVM : IMovableMenuViewMainVM, IDisposable
{
    private ActionExecutor _actionExecutor;

    /// <summary>
    /// Starts true so the first panel request opens one. Being static, it is shared by every
    /// instance, so disposing any instance marks the panel as closed.
    /// </summary>
    private static bool _disposed = true;
    /// <summary>
    /// Captured in the constructor for the document active at that time; CreateTaskActions only
    /// checks whether it yields anything.
    /// </summary>
    private IEnumerable<RevitLinkInstance> _linkDocInstances;

    #region Properties

    public string Title { get; set; }
    public static bool Disposed => _disposed;

    #endregion


    public void Dispose()
    {
        _disposed = true;
    }

    public SmartTagsAsyncMainViewVM(UIApplication uiApp)
    {
        Title = Localization.GetString("smartTags");
        
        _disposed = false;

        // This executor is handed to the configuration window, whose apply action is set up with
        // it.
        _actionExecutor = new ActionExecutor(uiApp);
        _linkDocInstances =
            LinkedFilesConfig.GetValidLinkedDocumentInstances(uiApp.ActiveUIDocument.Document);
    }

    #region IAsyncMainWithListVM

    /// <summary>
    /// This is an iterator, so the actions are created each time the result is enumerated, and the
    /// linked-file check runs at that moment.
    /// </summary>
    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        yield return new TaskAction(
            uiApp =>
            {
                // The Show result is ignored, so a request while a modeless configuration window
                // is open does nothing.
                ShowTagsConfiguration.Show(uiApp, _actionExecutor);
            },
            Localization.GetString("openConfigurations"),
            "1",
            new CustomTooltip(Localization.GetString("openConfigurations"),
                Localization.GetString("openConfigurationsTooltip")));

        yield return new TaskAction(TagElementsInView,
            Localization.GetString("tagElementsInView", "tag Elements in View"), "2",
            new CustomTooltip(Localization.GetString("tagElementsInView"),
                Localization.GetString("tagElementsInViewTooltip")));

        yield return new TaskAction(UpdateTagElementsInView,
            Localization.GetString("updateTagsInView", "Change/Update Tags in View"), "2",
            new CustomTooltip(Localization.GetString("updateTagsInView"),
                Localization.GetString("updateTagsInViewTooltip")));

        yield return new TaskAction(DeleteTagsInView,
            Localization.GetString("deleteTagsInView", "Delete Tags in View"), "2",
            new CustomTooltip(Localization.GetString("deleteTagsInView"),
                Localization.GetString("deleteTagsInViewTooltip")));

        yield return new TaskAction(TagSelectedElements,
            Localization.GetString("TagSelectedElements", "TagSelectedElements"), "2",
            new CustomTooltip(Localization.GetString("TagSelectedElements"),
                Localization.GetString("TagSelectedElementsTooltip")));


        yield return new TaskAction(UpdateSelectedTags,
            Localization.GetString("UpdateSelectedTags", "UpdateSelectedTags"), "2",
            new CustomTooltip(Localization.GetString("UpdateSelectedTags"),
                Localization.GetString("UpdateSelectedTagsTooltip")));
        
        yield return new TaskAction(DeleteSelectedTags,
            Localization.GetString("DeleteSelectedTags", "DeleteSelectedTags"), "2",
            new CustomTooltip(Localization.GetString("DeleteSelectedTags"),
                Localization.GetString("DeleteSelectedTagsTooltip")));

        if (_linkDocInstances.Any())
            yield return new TaskAction(ActiveLinkedFilesSettings,
                Localization.GetString("ActiveLinkedFilesSettings"), "5",
                new CustomTooltip(Localization.GetString("ActiveLinkedFilesSettings"),
                    Localization.GetString("ActiveLinkedFilesSettingsTooltip")));
    }

    #endregion


    /// <summary>
    ///     Tags the elements in the current view.
    /// </summary>
    /// <param name="uiApp">Its needed to work with selection and UI elements.</param>
    public static void TagElementsInView(UIApplication uiApp)
    {
        if (uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.ThreeD)
        {
            new DefaultMessenger().ShowError(
                Localization.GetString("messageCannotTagIn3dViews"),
                Localization.GetString("captionTaggingFailed"));
            return;
        }

        // Unlike the command classes, this always starts its own transaction instead of checking
        // IsModifiable, and shared parameters are created inside it before tagging.
        using (var ts = new Transaction(uiApp.ActiveUIDocument.Document,
                   Localization.GetString("tagElementsInView")))
        {
            ts.Start();
            
            SmartTagsSharedParameters.Create(uiApp.ActiveUIDocument.Document);

            var stc = new SmartTagsCreator();

            stc.SetUiAppForTagConfigSelector(uiApp);

            stc.FindElementsToTagAndTag(new List<View> {uiApp.ActiveUIDocument.ActiveView}, null, ts, uiApp.ActiveUIDocument);

            ts.Commit();
        }
    }

    public static void UpdateTagElementsInView(UIApplication uiApp)
    {
        // The view and selection update variants differ only in the flag given to
        // TagsUpdater.UpdateTags: false here, true in UpdateSelectedTags.
        TagsUpdater.UpdateTags(uiApp, false);
    }

    public static void DeleteTagsInView(UIApplication uiApp)
    {
        // The default constructor leaves the configuration GUID empty and the selected-only flag
        // false, so every tag group in the view is deleted.
        var dte = new DeleteTagsInView();
        dte.Start(uiApp);
    }

    public static void TagSelectedElements(UIApplication uiApp)
    {
        // The 3D check is repeated here because TagSelectedElements.Start has none of its own.
        if (uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.ThreeD)
        {
            new DefaultMessenger().ShowError(
                Localization.GetString("messageCannotTagIn3dViews"),
                Localization.GetString("captionTaggingFailed"));
            return;
        }

        SmartTagsSharedParameters.Create(uiApp.ActiveUIDocument.Document);

        TagSelectedElements tse = new TagSelectedElements();

        tse.Start(uiApp);
    }

    public static void UpdateSelectedTags(UIApplication uiApp)
    {
        TagsUpdater.UpdateTags(uiApp, true);
    }

    public static void DeleteSelectedTags(UIApplication uiApp)
    {
        // Passing true makes DeleteTagsInView work from the selected tags, prompting for one when
        // nothing is selected.
        var dte = new DeleteTagsInView(true);
        dte.Start(uiApp);
    }

    private void ActiveLinkedFilesSettings(UIApplication uiApp)
    {
        LinkedFilesConfig linkedFilesConfig = new LinkedFilesConfig();

        linkedFilesConfig.ShowDialog(uiApp.ActiveUIDocument.Document);
    }
}

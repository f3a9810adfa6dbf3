/*
 * Opens the tagging configuration window, modeless or as a dialog. A tree view model and a
 * configuration selection view model are wired together through one shared EventAggregator. The
 * selection view model gets an apply action that runs ApplyTagElements with whichever
 * configuration is selected when the action fires. A static flag stops a second modeless window
 * from opening until the first raises Close.
 */
using Ac.Mui.Converters;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using Autodesk.Revit.UI;
using System;
using EltaTo.Common.Excecutors.Interfaces;
using EltaTo.Revit.SmartTags.TreeView;
using Prism.Events;
using EltaTo.Revit.SmartTags.Commands;
using EltaTo.Revit.SmartTags.Commands.LinkedFiles;

namespace EltaTo.Revit.SmartTags.ConfigWindows;

public partial class ShowTagsConfiguration
{
    /// <summary>
    /// Set only for the modeless window and cleared again by TgMainVM_Close; the dialog path never
    /// sets it.
    /// </summary>
    private static bool SmartTagsConfigWindowOpen;

    public static bool Show(UIApplication uiApp, ActionExecutor actionExecutor = null, bool showDialog = false)
    {
        if (SmartTagsConfigWindowOpen) return false;

        SmartTagsInitializer.PrepareSmartTags(uiApp, true);
        GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;

        const string configWindowGuid = "D1CE403F-9D94-4ADE-A960-B9B98A9D57A5";
        var settingsWindow = new TreeConfigMainWindow(configWindowGuid, true);
        TreeConfigWindowHelper.SetTemplateDictionaries(settingsWindow);

        var repo = TaggingRepository.GetRepository();
        var eventAggregator = new EventAggregator();

        var tgvm = new TaggingTreeViewModel(settingsWindow, eventAggregator, uiApp);

        var taggingTreeConfigurationSelectionViewModel = new TaggingTreeConfigurationSelectionViewModel(
            settingsWindow, tgvm, repo, eventAggregator);

        var applyAction = GetDimensionElementsInViewTask(uiApp, taggingTreeConfigurationSelectionViewModel);

        taggingTreeConfigurationSelectionViewModel.SetActionExecutor(actionExecutor);
        taggingTreeConfigurationSelectionViewModel.SetupApplyAction(applyAction);

        var viewModel = new TaggingMainTreeViewModel(
            settingsWindow, eventAggregator, tgvm, taggingTreeConfigurationSelectionViewModel);

        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(settingsWindow, "SmartTagsConfigView.xml", true, true);

        if (showDialog)
        {
            // The dialog's result is returned directly, and the open flag is left untouched.
            return viewModel.ShowViewDialog();
        }
        else
        {
            // The flag is raised only after ShowView reports success, so a failed open does not
            // block later calls.
            if (!viewModel.ShowView()) return false;
            SmartTagsConfigWindowOpen = true;
            viewModel.Close += TgMainVM_Close;
        }

        return true;
    }

    private static void TgMainVM_Close(bool obj)
    {
        SmartTagsConfigWindowOpen = false;
    }

    private static Action GetDimensionElementsInViewTask(UIApplication uiApp,
        TaggingTreeConfigurationSelectionViewModel tagConfig)
    {
        // The configuration is read when the action runs, not when it is built, so a selection
        // changed after the window opened is the one that gets applied.
        return () =>
        {
            var applyTagElements = new ApplyTagElements(tagConfig.SelectedTaggingConfiguration.Model);
            applyTagElements.Start(uiApp);
        };
    }
}

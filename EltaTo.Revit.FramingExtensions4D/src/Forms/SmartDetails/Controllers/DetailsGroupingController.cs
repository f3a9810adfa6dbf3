/*
 * Opens a modal dialog for editing a configuration's grouping and rolls the edits back if the
 * dialog is not confirmed. MEP configuration managers get a grouping view manager that is handed
 * the window, their detail and group repositories, the current configuration name and group, plus
 * matching data templates. Every other manager gets a ConfigurationGroupVm wrapped in a
 * ConfigurationGroupTab as the window's DataContext, with its own templates. Both paths then share
 * the same sizing, captions and persisted window settings before a copy of the group is taken and
 * the dialog is shown.
 */
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;
using EltaTo.Wpf.Styles;
using Ac.Mui;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

public class DetailsGroupingController
{
    public static void ShowConfigurationWindow(SmartDetailsConfiguration config, DetailsConfigurationManagerBase configurationManager)
    {
        TemplateWindowHost window = new() { Title = Localization.GetString("globalCaptionConfigurationGroup") };

        if (configurationManager is MepConfigurationsManager mepManager)
        {
            new DetailsConfigurationsForGroupingViewManager(
                window,
                mepManager.GetDetailsRepository(),
                mepManager.GetGroupRepository(),
                mepManager.GetCurentConfig(false)?.ConfigurationName,
                mepManager.GetCurrentGroup(),
                config.GetConfigType());
            SetTemplateDictionariesWindow(window);
        }
        else
        {
            ConfigurationGroupVm configurationGroupVm =
                new(config.ConfigurationGroup, ConfigurationsGroupRepository.GetRepository(config.GetConfigType()))
                    { SelectColumnCaption = Localization.GetString("globalCaptionAdd") };

            // Replaces the title set when the window was created, so only the MEP path keeps the
            // configuration-group caption.
            window.Title = Localization.GetString("labelGrouping");
            window.DataContext = new ConfigurationGroupTab(null, null, null, null) { Data = configurationGroupVm };
            SetTemplateDictionaries(window);
        }
        // Manual sizing stops the content from resizing the window. The width is pinned to 390, or
        // to 415 when the tool type reports IsMepHanges, and the height is fixed at 420.
        window.SizeToContent = SizeToContent.Manual;
        window.MinWidth = window.MaxWidth = window.Width = 390;
        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
        {
            window.MinWidth = window.MaxWidth = window.Width = 415;
        }
        window.Height = 420;
        // Follows the calling manager's window, so a topmost owner does not hide the dialog.
        window.Topmost = configurationManager.Window.Topmost;
        window.BindWindowSettingsToFile("GroupsWindowSettings.xml", true, true);

        window.ButtonOk.Content = Localization.GetString("globalCaptionSave");
        window.buttonCancel.Content = Localization.GetString("globalCaptionClose");

        // The copy is taken before ShowDialog, so it holds the group as it was before any edits
        // made in the dialog.
        ConfigurationGroup copyConfigGroup = config.ConfigurationGroup.CloneXML();
        // A null or false result restores the copy and discards the edits, so only a true result
        // keeps them.
        if (!(window.ShowDialog() ?? false))
        {
            config.ConfigurationGroup = copyConfigGroup;
        }
    }

    /// <summary>
    /// Merging this dictionary into the window's resources makes its data templates available to
    /// the window's content.
    /// </summary>
    private static void SetTemplateDictionaries(TemplateWindowHost window)
    {
        ResourceDictionary dict = new() { Source = new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\View\\GroupsDataTemplates.xaml", UriKind.RelativeOrAbsolute) };
        window.Resources.MergedDictionaries.Add(dict);
    }
    /// <summary>
    /// Does the same as SetTemplateDictionaries, but loads the templates used by the MEP grouping
    /// window.
    /// </summary>
    private static void SetTemplateDictionariesWindow(TemplateWindowHost window)
    {
        ResourceDictionary dict = new() { Source = new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\View\\GroupingWindow\\SmartDetailsGroupingWindowDataTemplate.xaml", UriKind.RelativeOrAbsolute) };
        window.Resources.MergedDictionaries.Add(dict);
    }
}

/*
 * Shows one modal settings dialog per distinct assembly configuration and gathers the choices into
 * settings keyed by configuration name. Configurations are handled in order. Cancelling any dialog
 * stops the loop and makes TryCollect return false, while settings already gathered stay in the
 * out object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using EltaTo.DataAnalytics.GoogleAnalytics;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    public class AssemblyPartialUpdateSettingsCollector
    {
        public static bool TryCollect(List<DefaultWorkShopmanager> assemblyConfigurations, out PartialUpdateSettingsByConfiguration partialUpdateSettingsByConfiguration)
        {
            // The out object is created before any check, so callers get a non-null, possibly
            // empty, result even when false is returned.
            partialUpdateSettingsByConfiguration = new PartialUpdateSettingsByConfiguration();
            if (assemblyConfigurations == null)
            {
                return false;
            }

            // Configurations with the same ConfigurationName collapse to the first one, so each
            // name gets only one dialog.
            assemblyConfigurations = assemblyConfigurations.Distinct(new DefaultWorkShopManagerEqualityComparer()).ToList();

            bool cancel = false;
            for (int i = 0; i < assemblyConfigurations.Count; i++)
            {
                // The view model gets a 1-based position and the total, e.g. 2 and 3 for the
                // second of three dialogs.
                var viewModel = new AssemblyPartialUpdateConfigViewModel(assemblyConfigurations[i],i+1, assemblyConfigurations.Count);

                var assemblyPartialUpdateConfigWindow = new AssemblyPartialUpdateConfigWindow()
                {
                    DataContext = viewModel
                };
                assemblyPartialUpdateConfigWindow.AttachGATrakcingToWindow(false);

                var result = assemblyPartialUpdateConfigWindow.ShowDialog();
                // Any result other than true, including null, counts as cancel.
                if(result != true)
                {
                    cancel = true;
                    break;
                }

                // Views and sheets are selected by name; an item whose IsChecked is null counts as
                // unchecked.
                var partialUpdateSettings = new AssemblyPartialUpdateSettings()
                {
                    AssemblyConfiguration = assemblyConfigurations[i],
                    ShouldUpdateDimensions = viewModel.DimensionsChecked,
                    ShouldUpdateTags = viewModel.TagsChecked,
                    ShouldUpdateViewsPositions = viewModel.ViewsPositionsChecked,
                    ShouldUpdateSchedulesPositions = viewModel.SchedulesPositionsChecked,
                    ShouldUpdateLegendsPositions = viewModel.LegendsPositionsChecked,
                    ShouldUpdateTextNotesPositions = viewModel.TextNotesPositionsChecked,
                    ShouldUpdateDetailLinesPositions = viewModel.DetailLinesPositionsChecked,
                    ShouldUpdateGenericAnnotationsPositions = viewModel.GenericAnnotationsPositionsChecked,
                    ShouldUpdateTitleBlocksPositions = viewModel.TitleBlockPositionsChecked,
                    AssemblyViewsToUpdate = viewModel.Views.Where(m => m.IsChecked.GetValueOrDefault(false)).Select(m => m.Name).ToList(),
                    AssemblySheetsToUpdate = viewModel.Sheets.Where(m => m.IsChecked.GetValueOrDefault(false)).Select(m => m.Name).ToList()
                };

                partialUpdateSettingsByConfiguration.Add(assemblyConfigurations[i].ConfigurationName, partialUpdateSettings);
            }

            return !cancel;
        }
    }
}

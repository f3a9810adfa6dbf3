/*
 * Lets the user pick one tagging configuration from a list in a modal window.
 * ShowConfigSelectionWindow keeps the list and preselects the configuration whose ID equals
 * SmartTagsCreator.LastSelectedTaggingConfigGuid, or else the first one. It wires two callbacks. A
 * selection change stores the chosen configuration's ID in that shared field. The edit action
 * opens the configuration manager and then reselects from the same field. The returned
 * configuration is found by matching ConfigurationName against the final selection.
 */
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using EltaTo.Common;
using EltaTo.Common.UI;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Repository.Common;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.SmartTags; 

public class TagsConfigWindowSelector
    {
        private List<TaggingConfiguration> _taggingConfigurations;
        private UIApplication _uiApp;
        private ConfigurationSelectionMainViewModel _configurationSelectionMainViewModel;

        public TagsConfigWindowSelector(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public Result ShowConfigSelectionWindow(
            List<TaggingConfiguration> taggingConfigurations,
            out TaggingConfiguration selectedTagConf)
        {
            // Kept in a field for the two callbacks, which search it while the dialog is open.
            _taggingConfigurations = taggingConfigurations;

            var allConfigList = new List<DeserializedObjectFromFile<TaggingConfiguration>>();

            foreach (var configuration in taggingConfigurations)
            {
                allConfigList.Add(new DeserializedObjectFromFile<TaggingConfiguration>(
                    configuration,
                    null));
            }

            var configurationSelectionVM = new ConfigSelectionMainVM<DeserializedObjectFromFile<TaggingConfiguration>>(
                new ConfigSelectionMainView());

            configurationSelectionVM.AvailableConfigurations = allConfigList;
            // The list must not be empty: with no configurations the fallback is null and reading
            // Name throws. Otherwise the remembered ID wins, and the first entry is used when no
            // ID matches.
            string initialTagConfigName = (_taggingConfigurations.FirstOrDefault(
                x => x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid)
                ?? _taggingConfigurations.FirstOrDefault()).Name;

            var repo = new FileRepository(TaggingRepository.RepositoryPath, ".xml");

            var configSelectionVM = new ConfigurationSelectionMainViewModel(
                repo,
                null,
                new QuickProvider<string>(initialTagConfigName));

            configSelectionVM.OnSelectionChanged = OnSelectionChanged;

            configSelectionVM.EditCommandAction = EditTagConfiguration;

            configSelectionVM.SetSmartTagsTexts();

            var window = new ConfigurationSelectionMainView(
                configSelectionVM, new ViewPositionInitializer());

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
                window, "SmartTagsConfigSelectionMainView.xml", false, true);

            // Stored before the dialog opens, because the edit callback writes the new selection
            // through this field.
            _configurationSelectionMainViewModel = configSelectionVM;

            // A false dialog result returns Cancelled with a null configuration.
            if (!window.ShowDialog()!.Value)
            {
                selectedTagConf = null;

                return Result.Cancelled;
            }

            // Succeeded can still come with a null configuration when no entry's ConfigurationName
            // equals the selected name.
            selectedTagConf = taggingConfigurations.FirstOrDefault(
                x => x.ConfigurationName == configSelectionVM.SelectedConfiguration);

            return Result.Succeeded;
        }

        /// <summary>
        /// A name not found in the list leaves the remembered ID unchanged.
        /// </summary>
        protected void OnSelectionChanged(string selectedConfigName)
        {
            var taggingConfiguration = _taggingConfigurations.FirstOrDefault(
                x => x.ConfigurationName == selectedConfigName);

            if (taggingConfiguration != null)
            {
                SmartTagsCreator.LastSelectedTaggingConfigGuid = taggingConfiguration.ID;
            }
        }

        /// <summary>
        /// Blocks until the manager window closes. It then reselects by the remembered ID, falling
        /// back to the first configuration in the stored list.
        /// </summary>
        private void EditTagConfiguration(string selectedConfigName)
        {
            ConfigWindows.ShowTagsConfiguration.Show(_uiApp, repoManagerVm: null, returnDialogResult: true);

            string selectedTagConfigName = (_taggingConfigurations.FirstOrDefault(
                x => x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid)
                ?? _taggingConfigurations.FirstOrDefault()).Name;

            _configurationSelectionMainViewModel.SelectedConfiguration = selectedTagConfigName;
        }
    }

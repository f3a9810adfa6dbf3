/*
 * Opens the configuration tree window built from an ItemsProvider, allowing one such window at a
 * time across all instances through a static flag. Start shows the view, and only if it reports OK
 * does it mark the window open and subscribe to the view model's Close event. That handler clears
 * the flag and saves the selected measure configuration as the last used one, together with the
 * user proficiency settings.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Application;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Common.Excecutors.Implementations;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class OpenConfigurations : ICommandStart
    {
        /// <summary>
        /// SetActionExecutor must be called before Start for the executor to reach the tree view
        /// model provider.
        /// </summary>
        ActionExecutor? _actionExecutor = null;

        string? _configurationPath;

        /// <summary>
        /// Static, so the one-window rule holds across every OpenConfigurations instance.
        /// </summary>
        static bool SmartDimensionConfigsWindowOpen = false;

        ItemsProvider _itemsProvider;
        MainTreeViewModel _viewModel;

        public OpenConfigurations(string? configurationPath = null)
        {
            _configurationPath = configurationPath;
        }

        public void SetActionExecutor(ActionExecutor? actionExecutor)
        {
            _actionExecutor = actionExecutor;
        }

        public Result Start(UIApplication uiApp)
        {
            if (SmartDimensionConfigsWindowOpen)
                return Result.Cancelled;

            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
            _itemsProvider = itemsProvider;
            var mainTreeViewModelProvider = new MainTreeViewModelProvider(itemsProvider);
            mainTreeViewModelProvider.SetTaskExecutor(_actionExecutor);

            // A null configurations location shows a localized error and returns Failed before any
            // view model is built.
            if (itemsProvider.ConfigurationsLocationProvider.Provide() == null)
            {
                itemsProvider.Messenger.ShowError(
                        Localization.GetString("messageConfigPathIsInvalidOrDoesntExist")
                        , Localization.GetString("captionPath")
                        );
                return Result.Failed;
            }

            var viewModel = mainTreeViewModelProvider.Provide();
            _viewModel = viewModel;
            var isDialogResultOk = viewModel.ShowView();
            
            // When ShowView does not return OK, the flag stays false and no Close handler is
            // attached, so nothing is saved.
            if (!isDialogResultOk)
                return Result.Cancelled;
            SmartDimensionConfigsWindowOpen = true;

            viewModel.Close += ViewModel_Close;

            return Result.Succeeded;
        }

        private void ViewModel_Close(bool obj)
        {
            SmartDimensionConfigsWindowOpen = false;

            var measureConfigurationSelected = _viewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model;

            // The settings record always has the name "AppSettings" and stores the selected
            // configuration's ID and name.
            _itemsProvider.AppSettingsRepository.Save(
                           new AppSettings()
                           {
                               Name = "AppSettings",
                               LastUsedConfiguration = measureConfigurationSelected.ID,
                               LastUsedConfigurationName = measureConfigurationSelected.Name,
                           }
                         );

            _itemsProvider.UserProficiencyRepository.Save(_viewModel.UserProfciencySettings);
        }
    }
}

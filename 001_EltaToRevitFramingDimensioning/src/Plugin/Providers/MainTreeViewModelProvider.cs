using Ac.Mui;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

/// <summary>
/// Builds the smart dimensions configuration window's view model from the shared services held by
/// an ItemsProvider: the window, the configurations to choose from (those of the provider's
/// repository unless another one is given), the last used one chosen first, and the user's
/// proficiency settings.
/// </summary>
public class MainTreeViewModelProvider : IProvider<MainTreeViewModel>
{
    /// <summary>
    /// The window's identity, under which its size and position are kept.
    /// </summary>
    private const string ConfigWindowGuid = "5B0E7C39-2F1D-4C8A-9E63-7D2A41F0C8B4";

    private readonly ItemsProvider _provider;
    private readonly IViewInitializer _viewInitializer;
    private readonly IGetRepositoryWithMaybe<MeasureConfiguration> _repository;
    private readonly bool _showAsDialog;
    private readonly bool _ignoreInvisible;
    private bool _modifyDimensions;

    public MainTreeViewModelProvider(ItemsProvider provider, IViewInitializer viewInitializer = null,
        IGetRepositoryWithMaybe<MeasureConfiguration> repository = null, bool showAsDialog = false, bool ignoreInvisible = false)
    {
        _provider = provider;
        _viewInitializer = viewInitializer;
        _repository = repository;
        _showAsDialog = showAsDialog;
        _ignoreInvisible = ignoreInvisible;
    }

    private ActionExecutor _taskExecutor;

    /// <summary>
    /// The executor that runs the window's jobs in the host's context, for a window that stays
    /// open beside the host.
    /// </summary>
    public void SetTaskExecutor(ActionExecutor executor)
    {
        _taskExecutor = executor;
    }

    /// <summary>
    /// The window is built to modify existing dimensions by the configuration chosen in it.
    /// </summary>
    public void SetupModifyDimensions()
    {
        _modifyDimensions = true;
    }

    public MainTreeViewModel Provide()
    {
        var window = new TreeConfigMainWindow(ConfigWindowGuid, _ignoreInvisible);
        _viewInitializer?.InitializeView(window);
        if (_modifyDimensions)
        {
            window.Title = Localization.GetString("cModifyDimensions");
        }

        var selection = new TreeConfigurationSelectionViewModel(_repository ?? _provider.MeasureConfigRepository, _provider.MeasureConfigCollectionProvider);
        return new MainTreeViewModel(window, selection, _provider.UserProficiencyRepository.Load(), _showAsDialog);
    }
}

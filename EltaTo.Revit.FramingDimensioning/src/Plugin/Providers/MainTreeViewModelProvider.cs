using Ac.Mui;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.UI.ViewInitialization;
using System.Linq;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

/// <summary>
/// Builds the smart dimensions configuration window's view model from the shared services held by
/// an ItemsProvider: the window, the configurations of the provider's repository to choose from
/// (with none there, the one the given factory makes is written first), the last used one chosen
/// first, and the user's proficiency settings.
/// </summary>
public class MainTreeViewModelProvider : IProvider<MainTreeViewModel>
{
    /// <summary>
    /// The window's identity, under which its size and position are kept.
    /// </summary>
    private const string ConfigWindowGuid = "5B0E7C39-2F1D-4C8A-9E63-7D2A41F0C8B4";

    private readonly ItemsProvider _provider;
    private readonly IViewInitializer _viewInitializer;
    private readonly IFactory<MeasureConfiguration, string> _configurationFactory;
    private readonly bool _showAsDialog;
    private readonly bool _ignoreInvisible;
    private bool _modifyDimensions;

    public MainTreeViewModelProvider(ItemsProvider provider, IViewInitializer viewInitializer = null,
        IFactory<MeasureConfiguration, string> configurationFactory = null, bool showAsDialog = false, bool ignoreInvisible = false)
    {
        _provider = provider;
        _viewInitializer = viewInitializer;
        _configurationFactory = configurationFactory;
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

        var repository = _provider.MeasureConfigRepository;
        if (_configurationFactory != null && !repository.Get().Any())
        {
            repository.Save(_configurationFactory.Create(SmartDimensionConfigurationRepository.DefaultConfigurationName));
        }

        var selection = new TreeConfigurationSelectionViewModel(repository, _provider.MeasureConfigCollectionProvider);
        return new MainTreeViewModel(window, selection, _provider.UserProficiencyRepository.Load(), _showAsDialog);
    }
}

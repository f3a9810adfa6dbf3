using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.SmartTags.ConfigWindows;

/// <summary>
/// Edits the tagging configuration selected in the manager: its name, beside the names of its
/// rules; Save writes it back to the repository, under its name.
/// </summary>
public class TaggingConfigurationViewModel : BindableBase
{
    private readonly string _callingAssemblyName;
    private readonly TaggingConfiguration _configuration;

    public TaggingConfigurationViewModel(string callingAssemblyName, EditConfigurationListViewModel<TaggingConfiguration> editVm)
    {
        _callingAssemblyName = callingAssemblyName;
        _configuration = editVm.SelectedConfiguration.Item;
        SaveCommand = new RelayCommand(_ => Save());
    }

    /// <summary>
    /// The configuration's name after the name of the add-in that opened the manager.
    /// </summary>
    public string Header => $"{_callingAssemblyName}: {_configuration.Name}";

    public string ConfigurationName
    {
        get => _configuration.ConfigurationName;
        set
        {
            _configuration.ConfigurationName = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(Header));
        }
    }

    public List<string> RuleNames => (_configuration.TaggingRules ?? new List<TaggingRule>()).Select(rule => rule.DisplayName).ToList();

    public RelayCommand SaveCommand { get; }

    public void Save()
    {
        TaggingRepository.GetRepository().Save(_configuration);
    }
}

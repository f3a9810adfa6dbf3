/*
 * Lists the available configuration groups from a repository as selectable rows and keeps the
 * model's group list in step with the ticked rows. The constructor builds the rows and subscribes
 * to two events on a private aggregator that every row shares. A selection change rewrites the
 * model's groups from all selected rows. A name change does the same and then calls the
 * repository's save. New and Delete change the repository and then rebuild the whole row list, so
 * row objects are replaced rather than edited in place.
 */
using System;
using System.Linq;
using System.Windows.Input;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Repository.Repositories.Interfaces;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;

public class ConfigurationGroupVm : BindableBase
{
  private Model.Configurations.ConfigurationGroup _model;
  private ObservableCollectionEx<ConfigurationGroupItemVm> _items;
  /// <summary>
  /// Created per instance, so events from rows of another list never reach this one.
  /// </summary>
  private readonly IEventAggregator _eventAggregator = new EventAggregator();
  private ICommand _newCommand;
  private ICommand _deleteCommand;

  public string DisplayColumnCaption { get; set; } = Ac.Mui.Localization.GetString("globalCaptionConfigurationGroup");

  public string SelectColumnCaption { get; set; } = Ac.Mui.Localization.GetString("globalCaptionAssignConfigurationToGroup");

  private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _availableGroupsRepository;

  public ConfigurationGroupVm(Model.Configurations.ConfigurationGroup model, IRepositoryWithMaybe<ConfigurationGroupItem> availableGroupsRepository)
  {
    _availableGroupsRepository = availableGroupsRepository;
    _model = model;
    _items = GetAvailableConfigurationGroups(model);

    _eventAggregator.GetEvent<ConfigurationGroupItemIsSelectedChangedEvent>().Subscribe(GroupItemIsSelectedChanged);
    _eventAggregator.GetEvent<ConfigurationGroupItemNameChangedEvent>().Subscribe(GroupNameChanged);
  }
  
  /// <summary>
  /// Model - заполняется при отрисовке данного окна
  /// </summary>
  public Model.Configurations.ConfigurationGroup Model
  {
    get => _model;
    set => _model = value;
  }
  
  /// <summary>
  /// Существующие конфигурации для выбора
  /// </summary>
  public ObservableCollectionEx<ConfigurationGroupItemVm> Items
  {
    get => _items;
    set => SetProperty(ref _items, value);
  }

  public ICommand NewCommand
  {
    get
    {
      return _newCommand ?? (_newCommand = new RelayCommandWithRS((param) =>
      {
        New();
      }));
    }
  }
  
  public ICommand DeleteCommand
  {
    get
    {
      return _deleteCommand ?? (_deleteCommand = new RelayCommandWithRS((param) =>
      {
        Delete(param);
      }));
    }
  }

  public void New()
  {
    var name = "New Group";

    // Names are tried until the repository has none by that name: "New Group" first, then "New
    // Group2", then "New Group3". The index is incremented before its first use, so the number
    // starts at 2.
    var index = 1;
    while (_availableGroupsRepository.Get(name).Value != null)
    {
      name = "New Group" + (index += 1);
    }

    var item = new ConfigurationGroupItem(Guid.NewGuid().ToString(), name);
    
    _availableGroupsRepository.Save(item);

    Items = GetAvailableConfigurationGroups(_model);
  }

  private ObservableCollectionEx<ConfigurationGroupItemVm> GetAvailableConfigurationGroups(Model.Configurations.ConfigurationGroup model)
  {
    var available = _availableGroupsRepository.Get();
    // Each row starts ticked when the model already contains that group, judged against the full
    // available list.
    return new ObservableCollectionEx<ConfigurationGroupItemVm>(available.Select(x => new ConfigurationGroupItemVm(x, model.ContainsGroup(x, available), _eventAggregator)).ToList());
  }

  public void Delete(object param)
  {
    // Acts on the first row highlighted in the grid and ignores the command parameter. When no row
    // is highlighted, nothing is deleted.
    var selectedInUi = Items.FirstOrDefault(x => x.IsSelectedInUi);

    if (selectedInUi != null)
    {
      _availableGroupsRepository.Delete(selectedInUi.Item);
      Items = GetAvailableConfigurationGroups(_model);
    }
  }

  public void GroupItemIsSelectedChanged()
  {
    _model.Groups = Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
  }
  
  public void GroupNameChanged()
  {
    _model.Groups = Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
    _availableGroupsRepository.Save((ConfigurationGroupItem)null);
  }
}

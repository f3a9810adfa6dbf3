/*
 * Edits a list of configuration paths. The constructor loads ConfigPaths from the repository and
 * wraps each entry in a PathViewModel built by the factory. Add and Remove change only the
 * observable collection. Save rebuilds Configs from the current rows, in order, and writes the
 * loaded object back through the same repository before closing the view. Rows must exist before
 * the commands are created, which is why InitViewModel runs before Init.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.CollectionExtensions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Ac.Mui;
using EltaTo.Common.DTO;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.Builders;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;

/// <summary>
/// Provides configure paths main view model.
/// </summary>
public class ConfigurePathsMainViewModel : ViewModelBaseWithUIValidation
{
   /// <summary>
   /// When true, Personal rows have their text box and browse button collapsed.
   /// </summary>
   private readonly bool _collapsedPersonalPath;

   /// <summary>
   /// The constructor always replaces this default with its maxItemsCount argument.
   /// </summary>
   private readonly int _maxItemsCount = 22;
   private PathViewModelFactory _configItemFactory = PathViewModelFactory.Create();
   private IRepository<ConfigPaths> _dockSettingsProvider;
   /// <summary>
   /// Replaced by the loaded object. Save mutates and writes back that object, so its other
   /// properties survive a save.
   /// </summary>
   private ConfigPaths _configPaths = new();

   private ObservableCollection<PathViewModel> _pathViewModels;

   internal ConfigurePathsMainViewModel(
      IRepository<ConfigPaths> dockSettingsProvider, 
      PathViewModelFactory configItemFactory,
      int maxItemsCount,
      bool collapsedPersonalPath = false)
   {
      _maxItemsCount = maxItemsCount;
      _collapsedPersonalPath = collapsedPersonalPath;
      _configItemFactory = configItemFactory;
      _dockSettingsProvider = dockSettingsProvider;
      InitViewModel();
      Init();
   }

   /// <summary>
   /// Recreates repositories view models.
   /// </summary>
   private void InitViewModel()
   {
      _configPaths = _dockSettingsProvider.Load();
      List<PathViewModel> items = new List<PathViewModel>();
      // Row order follows the order of Configs.
      _configPaths.Configs.ForEach(path => items.Add(_configItemFactory.Construct(path)));
      if (_collapsedPersonalPath)
      {
         items
            .Where(p => p.Type == PathType.Personal)
            .ForEachExt(p => p.TextBoxAndBrowseButtonVisibility = Visibility.Collapsed);
      }

      // Assigned once through the property, so change notification fires for the bound view.
      PathViewModels = new ObservableCollection<PathViewModel>(items);
   }

   /// <summary>
   /// Initialize all commands.
   /// </summary>
   private void Init()
   {
      AddNewLine = new RelayCommandWithRS(ExecuteAddCommand, CanExecuteAddCommand);
      RemoveLine = new RelayCommandWithRS(ExecuteRemoveCommand, CanExecuteRemoveCommand);
      SaveCommandNew = new RelayCommandWithRS(ExecuteSaveCommand, CanExecuteSaveCommand);
   }

   public RelayCommandWithRS AddNewLine { get; private set; }

   private bool CanExecuteAddCommand(object obj)
   {
      return true;
   }

   /// <summary>
   /// Execute command add.
   /// </summary>
   /// <param name="obj"> The object.</param>
   private void ExecuteAddCommand(object obj)
   {
      // With a maximum of 22, the add that would create row 23 shows the message instead.
      if (PathViewModels.Count == _maxItemsCount)
      {
         MessageBox.Show(Localization.GetString("messageMaximumAmountReached", "Maximum amount reached"));
         return;
      }

      // Every added row is an empty SharedNetwork path.
      PathViewModel newViewModel = _configItemFactory.Construct(ConfigPath.CreateEmpty(PathType.SharedNetwork));
      PathViewModels.Add(newViewModel);
   }

   public RelayCommandWithRS RemoveLine { get;  private set; }

   private bool CanExecuteRemoveCommand(object obj)
   {
      return true;
   }

   /// <summary>
   /// Execute command remove.
   /// </summary>
   /// <param name="obj"> The object.</param>
   private void ExecuteRemoveCommand(object obj)
   {
      // Try to parse the Guid once. If parsing fails, exit the method.
      if (!Guid.TryParse(obj.ToString(), out Guid uid))
         return;

      // Use FirstOrDefault to find the first matching view model.
      PathViewModel itemToRemove = PathViewModels.FirstOrDefault(x => x.Uid == uid);

      // If an item was found, remove it.
      if (itemToRemove is not null)
         PathViewModels.Remove(itemToRemove);
   }

   public ICommand SaveCommandNew { get; private set; }

   /// <summary>
   /// SetProperty raises change notification only when the reference differs.
   /// </summary>
   public ObservableCollection<PathViewModel> PathViewModels
   {
      get => _pathViewModels;
      set => SetProperty(ref _pathViewModels, value);
   }
   /// <summary>
   /// Only the first selected row with non-null text decides the result. For example, with rows
   /// [unselected A, selected invalid B, selected valid C] it returns false because B is checked
   /// first. It also returns false when no row qualifies.
   /// </summary>
   private bool CanExecuteSaveCommand(object obj)
   {
      foreach (PathViewModel configLineViewModel in PathViewModels)
      {
         if (configLineViewModel.IsSelected && configLineViewModel.PathText is not null)
            return _configItemFactory.GetItemBrowser().Valid(configLineViewModel.PathText);
      }
      return false;
   }

   /// <summary>
   /// Execute command save.
   /// </summary>
   /// <param name="obj"> The object.</param>
   private void ExecuteSaveCommand(object obj)
   {
      // A fresh list drops removed rows, while Uid keeps the identity of rows that were loaded.
      _configPaths.Configs = new List<ConfigPath>();
      foreach (PathViewModel pathViewModel in PathViewModels)
      {
         ConfigPath newConfigPath = ConfigPath.Create(pathViewModel.Type, pathViewModel.Uid, pathViewModel.IsSelected, pathViewModel.PathText);
         _configPaths.Configs.Add(newConfigPath);
      }
      _dockSettingsProvider.Save(_configPaths);
      // The window closes only after Save returns, so a throwing repository leaves it open.
      CloseView(true);
   }
}

/*
 * One editable path row. It copies a ConfigPath's fields on creation, exposes them as notifying
 * properties, and offers a browse command that replaces PathText with the item browser's result.
 * The label and the browser are attached after Create through the fluent setters, as
 * PathViewModelFactory does. The IDataErrorInfo indexer validates PathText only.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using EltaTo.Common.DTO;
using EltaTo.CommonControls.Services.ItemBrowser;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;

/// <summary>
/// Provides configure paths item view model.
/// </summary>
public class PathViewModel : ViewModelBase, IDataErrorInfo
{
   /// <summary>
   /// Used only until SetItemBrowser replaces it.
   /// </summary>
   private IBrowseForItem _itemBrowser = new BrowseForFolder();
   private string _pathTypeLabel;
   private PathType _type;
   private Guid _uid;
   private bool _isSelected;
   private string _pathText;
   private ICommand _browseCommand;

   /// <summary>
   /// Values are copied into fields, so later edits do not change the source item.
   /// </summary>
   private PathViewModel(ConfigPath item)
   {
      _pathText = item.PathText;
      _isSelected = item.IsSelected;
      _type = item.Type;
      _uid = item.Uid;
   }

   public static PathViewModel Create(ConfigPath item)
   {
      return new PathViewModel(item);
   }

   /// <summary>
   /// Raises no change notification, so it must be set before the view binds.
   /// </summary>
   public string PathTypeLabel => _pathTypeLabel;

   public PathType Type
   {
      get => _type;
      set => SetProperty(ref _type, value);
   }

   public Guid Uid
   {
      get => _uid;
      set => SetProperty(ref _uid, value);
   }

   public bool IsSelected
   {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
   }

   public string PathText
   {
      get => _pathText;
      set => SetProperty(ref _pathText, value);
   }




   public PathViewModel SetPathTypeLabel(string label)
   {
      _pathTypeLabel = label;
      return this;
   }

   public PathViewModel SetItemBrowser(IBrowseForItem itemBrowser)
   {
      _itemBrowser = itemBrowser;
      return this;
   }

   public ICommand BrowseCommand
   {
      get
      {
         // Created on first read and reused afterwards.
         _browseCommand ??= new RelayCommandWithRS(ExecuteBrowseProjectCommand, CanExecuteBrowseProjectCommand);
         return _browseCommand;
      }

      set => _browseCommand = value;
   }

   private bool CanExecuteBrowseProjectCommand(object obj)
   {
      return true;
   }

   private void ExecuteBrowseProjectCommand(object obj)
   {
      // Whatever Browse returns replaces the text, with the current text passed in as the starting
      // point.
      this.PathText = _itemBrowser.Browse(PathText);
   }

   private Visibility _textBoxAndBrowseButtonVisibility;
   public Visibility TextBoxAndBrowseButtonVisibility
   {
      get => _textBoxAndBrowseButtonVisibility;
      // Raises no change notification, so it must be set before the view binds, as
      // ConfigurePathsMainViewModel does.
      set => _textBoxAndBrowseButtonVisibility = value;
   }

   /// <summary>
   /// Null means there is no object-level error.
   /// </summary>
   public string Error => null;
   public string this[string propertyName]
   {
      get
      {
         string result = string.Empty;

         // An empty path or an existing directory yields an empty message. Any other text gets the
         // browser's ValidateExists message.
         if (propertyName == nameof(PathText))
         {
            if (string.IsNullOrEmpty(PathText))
            {
               result = string.Empty;
            }
            else if (!System.IO.Directory.Exists(PathText))
            {
               result = _itemBrowser.ValidateExists(PathText);
            }
         }

         return result;
      }
   }
}

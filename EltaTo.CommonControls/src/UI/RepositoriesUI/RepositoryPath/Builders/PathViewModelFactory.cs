/*
 * Fluent builder for PathViewModel rows. Create returns an instance with localized default labels
 * and a BrowseForFolder browser, and each Set method overrides one value and returns the same
 * instance for chaining. Construct wraps a ConfigPath, attaches the shared browser, and picks a
 * label by path type. GetItemBrowser exposes that same browser so ConfigurePathsMainViewModel
 * validates paths with the browser its rows use.
 */
using System.Windows;
using EltaTo.Common.DTO;
using EltaTo.CommonControls.Services.ItemBrowser;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.Builders;

/// <summary>
/// Provides config item view model factory.
/// </summary>
internal class PathViewModelFactory
{
   /// <summary>
   /// Defaults are read from localization resources when the instance is created.
   /// </summary>
   private string _personalPathLabel = Ac.Mui.Localization.GetString("labelPersonalConfigurations");
   private string _companySharedLabel = Ac.Mui.Localization.GetString("labelSharedCompanyConfigurations");
   private string _sharedLabel = Ac.Mui.Localization.GetString("labelSharedCompanyConfigurations");
   /// <summary>
   /// This one instance is given to every view model that Construct builds.
   /// </summary>
   private IBrowseForItem _itemBrowser = new BrowseForFolder();

   /// <summary>
   /// Private, so instances come only from Create.
   /// </summary>
   private PathViewModelFactory()
   {
   }

   public static PathViewModelFactory Create()
   {
      return new PathViewModelFactory();
   }

   public PathViewModelFactory SetPersonalPathItemLabel(string personalItemLabel)
   {
      _personalPathLabel = personalItemLabel;
      return this;
   }

   public PathViewModelFactory SetCompanyPathItemLabel(string companyItemLabel)
   {
      _companySharedLabel = companyItemLabel;
      return this;
   }

   public PathViewModelFactory SetSharedPathItemLabel(string sharedItemLabel)
   {
      _sharedLabel = sharedItemLabel;
      return this;
   }

   public PathViewModelFactory SetItemBrowser(IBrowseForItem itemBrowser)
   {
      _itemBrowser = itemBrowser;
      return this;
   }

   public IBrowseForItem GetItemBrowser()
   {
      return _itemBrowser;
   }

   public PathViewModel Construct(ConfigPath item)
   {
      return PathViewModel.Create(item)
            .SetItemBrowser(_itemBrowser)
            .SetPathTypeLabel(GetLabelByPathType(item.Type));
   }

   /// <summary>
   /// Personal maps to the personal label and Shared to the company label. Any other type, such as
   /// SharedNetwork, falls through to the shared label.
   /// </summary>
   private string GetLabelByPathType(PathType itemType)
   {
      return itemType switch
      {
         PathType.Personal => _personalPathLabel,
         PathType.Shared => _companySharedLabel,
         _ => _sharedLabel
      };
   }
}

using System.Windows;
using System.CodeDom.Compiler;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;

/// <summary>
/// AvailableConfigurationViewModels selection view.
/// </summary>
public partial class ConfigSelectionMainView
{
   /// <summary>
   /// Initializes a new instance of the <see cref="ConfigSelectionMainView" /> class.
   /// </summary>
   public ConfigSelectionMainView()
   {
      // Preloads shared resources before InitializeComponent resolves the XAML that uses them.
      EltaTo.Wpf.Preload.Preloader.Load();
      this.InitializeComponent();
   }

}

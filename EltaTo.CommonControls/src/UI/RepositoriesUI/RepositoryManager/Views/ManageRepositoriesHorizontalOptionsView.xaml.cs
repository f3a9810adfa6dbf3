using System.Windows;
using System.CodeDom.Compiler;
using EltaTo.Wpf.Styles;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;

/// <summary>
/// ManageRepositoriesHorizontalOptionsView.
/// </summary>
public partial class ManageRepositoriesHorizontalOptionsView
{
   /// <summary>
      /// Initializes a new instance of the <see cref="ManageRepositoriesHorizontalOptionsView" /> class.
      /// </summary>
   public ManageRepositoriesHorizontalOptionsView()
   {
      // Constructing this loads the shared styles before the XAML that uses them is parsed.
      new WpfStylesPreload();
      this.InitializeComponent();
   }
}

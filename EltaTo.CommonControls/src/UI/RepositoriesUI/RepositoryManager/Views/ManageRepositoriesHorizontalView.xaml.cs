using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
   /// <summary>
   /// ManageRepositoriesHorizontal.
   /// </summary>
   public partial class ManageRepositoriesHorizontalView
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="ManageRepositoriesHorizontalView" /> class.
      /// </summary>
      public ManageRepositoriesHorizontalView()
      {
         // Buttons and combo box are public so the host can attach handlers; none are bound here.
         this.InitializeComponent();
      }
   }
}

/*
 * Code-behind for the PathView user control, whose constructor only loads its XAML-defined layout.
 */
using Ac.Mui;
using EltaTo.Wpf.Extensions.Base;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;

public partial class PathView : UserControl
{
   public PathView()
   {
      this.InitializeComponent();
   }
}

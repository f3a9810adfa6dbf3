/*
 * A dialog window that calls Preloader.Load before building its XAML content, and closes itself
 * when OK is clicked.
 */
using EltaTo.Wpf.Preload;
using System.Windows;

namespace EltaTo.CommonControls.UI.HtmlRichTextBoxWindow
{
  public partial class RichTextBoxWindow : Window
  {
    public RichTextBoxWindow()
    {
      Preloader.Load();
      InitializeComponent();
    }

    private void OkClick(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}

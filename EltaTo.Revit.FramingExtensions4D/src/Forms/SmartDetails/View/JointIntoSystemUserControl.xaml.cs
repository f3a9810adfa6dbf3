/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

/// <summary>
/// Interaction logic for JointIntoSystemUserControl.xaml
/// </summary>
public partial class JointIntoSystemUserControl : UserControl
{
  public JointIntoSystemUserControl()
  {
    InitializeComponent();
  }
}

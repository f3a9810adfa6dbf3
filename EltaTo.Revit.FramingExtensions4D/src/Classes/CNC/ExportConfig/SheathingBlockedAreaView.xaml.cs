/*
 * Code-behind for the sheathing blocked-area user control. It only builds the XAML-defined layout
 * and holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ValidationRules;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
/// Interaction logic for SheathingBlockedAreaView.xaml
/// </summary>
public partial class SheathingBlockedAreaView : UserControl
{
	public SheathingBlockedAreaView()
	{
		InitializeComponent();
	}
}

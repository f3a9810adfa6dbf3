/*
 * The report window runs the preloader before building its XAML, and its OK and Cancel buttons set
 * the DialogResult that ShowDialog returns to the caller.
 */
using System.Windows;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.View;

/// <summary>
/// Interaction logic for ValidatorReport.xaml
/// </summary>
public partial class ValidatorReport
{
	public ValidatorReport()
	{
		Preloader.Load();

		InitializeComponent();
	}
	
	

	private void ButtonOK_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = true;
		Close();
	}

	private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
	{
		DialogResult = false;
		Close();
	}
}

/*
 * Opens the custom joins configuration window as a modal dialog for the active document. ShowForm
 * returns null without changes when the shower reports the window is already open. Otherwise it
 * builds the config manager and binds its current configuration. It then sizes and titles the
 * window, binds window settings to a file, and returns the ShowDialog result.
 */
using System.Windows;
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Forms.CustomJoinsWindow;

public class TMainWindow2CustomJoinVmShower : TMainWindow2Shower<CustomJoinVmTreeWindowVM>
{
	public TMainWindow2CustomJoinVmShower()
		: base("5F473F2F-77D7-4059-ADA5-B4E045063A73")
	{
	}

	public static bool? ShowForm(UIApplication uiApp)
	{
		TMainWindow2Shower<CustomJoinVmTreeWindowVM> tMainWindow2Shower = new TMainWindow2Shower<CustomJoinVmTreeWindowVM>("5F473F2F-77D7-4059-ADA5-B4E045063A73");
		if (!tMainWindow2Shower.WasAlreadyOpened)
		{
			TreeConfigWindowHelper.SetTemplateDictionaries(tMainWindow2Shower.Form);
			new Ac.WpfControls.IntegerUpDown();
			// The manager must exist before the binding below, which reads its current
			// configuration.
			tMainWindow2Shower.ConfigManager = new CustomJoinVmConfigManager(tMainWindow2Shower.Form, uiApp.ActiveUIDocument.Document, "");
			tMainWindow2Shower.Form.DocHolder = new DocumentContainer(uiApp, false, true);
			// Zero width on column 0, together with the disabled splitter, keeps that column
			// hidden and stops it being dragged open.
			tMainWindow2Shower.Form.grid.ColumnDefinitions[0].Width = new GridLength(0.0);
			tMainWindow2Shower.Form.GridSplitter.IsEnabled = false;
			tMainWindow2Shower.Form.BindCurrentConfig(tMainWindow2Shower.ConfigManager.GetCurentConfigVM());
			tMainWindow2Shower.Form.Width = 750.0;
			tMainWindow2Shower.Form.Height = 700.0;
			tMainWindow2Shower.Form.HelpUrl = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl("");
			tMainWindow2Shower.Form.Title = FramingLocalizationUtils.GetString("globalCaptionCustoJoinsForm", "");
			ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(tMainWindow2Shower.Form, "CustomFramingJoinWindowSettings.xml", true, true);
			return tMainWindow2Shower.Form.ShowDialog();
		}
		return null;
	}
}

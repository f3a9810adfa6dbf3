/*
 * Shows a modal report of the layers waiting to be framed. Once the user confirms, layers whose
 * validation result allows picking a framing configuration are replaced with data rebuilt from a
 * configuration the user picks. A progress bar that is showing is hidden during the dialog and
 * restored afterwards. Each picked configuration is cached by framing layer type, so the user is
 * asked once per type.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.View;
using ValidatorReport = EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.View.ValidatorReport;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Common.UI;
using Autodesk.Revit.UI;
using JetBrains.Annotations;
using EltaTo.ProgressBar;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;

[UsedImplicitly]
public class PreFrameValidation
{
	private readonly LayersToFrameProvider _layersToFrameProvider;

	public PreFrameValidation([NotNull] LayersToFrameProvider layersToFrameProvider)
	{
		_layersToFrameProvider = layersToFrameProvider;
	}

	/// <summary>
	/// The list is passed by ref because it is swapped for the resolved list on success, and left
	/// untouched on cancel.
	/// </summary>
	public Result Validate(ref List<FrameLayerData> layersToFrame, [NotNull] ValidationSummaryInfo summary, FrameLayerType[] frameLayerTypes)
	{
		//наша реализация
		ValidatorReport report = new ValidatorReport();
		PreFrameValidationVm viewModel = new PreFrameValidationVm(layersToFrame, summary);
		report.DataContext = viewModel;

		//Устанавливаем ширину и высоту главного окна
		report.Width = 980;
		report.Height = 450;

		report.Title = FramingLocalizationUtils.GetString("globalCaptionReport");
		ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(report, "FramePreValidationReportWindowSettings.xml", true, true);
		RevitOwnerWindowHandler.SetOwner(report);

		// Visibility is recorded first, so the finally block shows the progress window again only
		// if it was visible before, even when ShowDialog throws.
		var isShown = Progress.IsShown;
		if (isShown)
		{
			Progress.Hide(false);
		}


		try
		{
			// Any result other than an explicit true, including false or null, counts as a cancel.
			if (report.ShowDialog() != true)
			{
				return Result.Cancelled;
			}
		}
		finally
		{
			if (isShown)
			{
				Progress.Show(false, false);
			}
		}

		layersToFrame = FillFramingConfigurationsForPickConfigurationResolution(layersToFrame, frameLayerTypes);

		return Result.Succeeded;
	}

	/// <summary>
	/// Walks the list by index so entries can be replaced in place. Any exception ends the walk and
	/// returns the list as modified so far.
	/// </summary>
	private List<FrameLayerData> FillFramingConfigurationsForPickConfigurationResolution(List<FrameLayerData> layersToFrame, FrameLayerType[] frameLayerTypes)
	{
		try
		{
			var frameConfigurationsDictionary = new Dictionary<FrameLayerType, Classes.DataClasses.DefaultConfig.FrameConfigurationInfo>();

			for (int i = 0; i < layersToFrame.Count; i++)
			{
				FrameLayerData frameLayerData = layersToFrame[i];
				if (frameLayerData.ValidationResult.IsPickFrameConfigurationAllowed() && frameLayerData.LayerLinkInfo != null)
				{
					if (!frameConfigurationsDictionary.TryGetValue(frameLayerData.LayerLinkInfo.FramingLayerType, out var frameConfigurationForLayer))
					{
						frameConfigurationForLayer = _layersToFrameProvider.PromptToPick(frameLayerData.LayerLinkInfo);
						if (frameConfigurationForLayer == null)
						{
							//if pick frame configuration resolution is rejected to the point when it is nessesary to pick new framing configuration - just stop
							layersToFrame.Clear();
							// Declining a pick empties the whole list, yet Validate still returns
							// Succeeded.
							return layersToFrame;
						}

						frameConfigurationsDictionary.Add(frameLayerData.LayerLinkInfo.FramingLayerType, frameConfigurationForLayer);
					}

					var newFrameLayerData = _layersToFrameProvider.GetFrameLayerData(frameLayerData.LayerLinkInfo, frameLayerData.FrameHost, frameConfigurationForLayer, frameLayerTypes);
					if (newFrameLayerData != null)
					{
						layersToFrame[i] = newFrameLayerData;
					}
				}
			}
		}
		catch
		{
		}

		return layersToFrame;
	}
}

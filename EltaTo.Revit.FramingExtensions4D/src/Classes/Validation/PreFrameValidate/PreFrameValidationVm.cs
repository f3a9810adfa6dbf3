/*
 * Builds the rows of the pre-framing report from the layers waiting to be framed, turning each
 * layer's validation result into a message and a resolution text. The summary is passed through
 * unchanged for binding.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.ViewModel;
using EltaTo.Utilities.Extensions;
using EltaTo.Wpf.Extensions.ObservableCollections;
using JetBrains.Annotations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;

public class PreFrameValidationVm
{
	private readonly List<FrameLayerData> _layersToFrame;

	[UsedImplicitly]
	public ValidationSummaryInfo Summary { get; set; }

	public ObservableCollectionEx<LayerToFrameValidationLine> Items { get; set; } = new();

	public PreFrameValidationVm(List<FrameLayerData> layersToFrame, ValidationSummaryInfo summary)
	{
		this._layersToFrame = layersToFrame;

		// Layers with no validation result are skipped. Each row takes its Element and Id from the
		// direct frame host, but its name from the type of the parent host.
		Items = new ObservableCollectionEx<LayerToFrameValidationLine>(_layersToFrame.Where(x => x.ValidationResult != default).Select(x => new LayerToFrameValidationLine
		{
			Element = x.FrameHost.DirectFrameHost, ElementName = HostObjectUtilities.GetHostObjectType(x.FrameHost.ParentHost).Name, ElementId = x.FrameHost.DirectFrameHost.Id.IntOrLong().ToString(), Message = x.ValidationResult.GetReportValidationString(x.LayerLinkInfo, x.GetFrameLayerTypesString(), x.ConfigurationNameFromParameter), Resolution = GetResolution(x)
		}));
		Summary = summary;
	}

	private string GetResolution(FrameLayerData frameLayerData)
	{
		return frameLayerData.ValidationResult.GetResolutionString();
	}
}

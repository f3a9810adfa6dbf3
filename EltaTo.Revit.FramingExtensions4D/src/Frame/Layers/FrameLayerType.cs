using EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	/// <summary>
	/// The role of a layer of a host type in framing (see FrameLayerTypeUtils), with its caption.
	/// INVALID is the zero value: a layer that is not framed, a layer with no link, no filter.
	/// </summary>
	public enum FrameLayerType
	{
		[Localized("enumFrameLayerTypeInvalid", "Invalid")] INVALID,
		[Localized("enumFrameLayerTypeFrame", "Framing")] Frame,
		[Localized("enumFrameLayerTypeNailer", "Nailer")] Nailer,
		[Localized("enumFrameLayerTypeSiding", "Siding")] Siding,
		[Localized("enumFrameLayerTypeVerticalSiding", "Vertical Siding")] VerticalSiding,
		[Localized("enumFrameLayerTypeWood_Log", "Wood Log")] WoodLog,
		[Localized("enumFrameLayerTypeBatting", "Batting")] Batting,
		[Localized("enumFrameLayerTypeSheeting", "Sheathing")] Sheeting,
		[Localized("enumFrameLayerTypeSecondaryFrame", "Secondary Framing")] SecondaryFrame,
		[Localized("enumFrameLayerTypeSheeting2", "Sheathing")] Sheeting2,
		[Localized("enumFrameLayerTypePaneling", "Paneling")] Paneling
	}
}

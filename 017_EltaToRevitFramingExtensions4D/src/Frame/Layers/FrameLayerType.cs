namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	/// <summary>
	/// The role of a layer of a host type in framing (see FrameLayerTypeUtils). INVALID is the zero
	/// value: a layer that is not framed, a layer with no link, no filter.
	/// </summary>
	public enum FrameLayerType
	{
		INVALID,
		Frame,
		Nailer,
		Siding,
		VerticalSiding,
		WoodLog,
		Batting,
		Sheeting,
		SecondaryFrame,
		Sheeting2,
		Paneling
	}
}

namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	/// <summary>
	/// Which configurations of a layer follow the layer (are taken from it) rather than being fixed.
	/// </summary>
	public enum ConfigurationLinkWithLayer
	{
		None,
		Frame,
		SheathingPaneling,
		Both
	}
}

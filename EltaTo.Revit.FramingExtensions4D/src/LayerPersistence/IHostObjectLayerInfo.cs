namespace EltaTo.Revit.FramingExtensions4D.LayerPersistence
{
	/// <summary>
	/// A layer of a host type as the layer lists show and keep it.
	/// </summary>
	public interface IHostObjectLayerInfo
	{
	}
}

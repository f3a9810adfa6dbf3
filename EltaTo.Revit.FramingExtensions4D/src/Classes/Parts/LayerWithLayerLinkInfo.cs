using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts;

/// <summary>
/// A layer of a host together with the framing link its type gives it.
/// </summary>
public class LayerWithLayerLinkInfo
{
    public HostObjectLayerConfigVM LayerWithLinkInfo { get; set; }
}

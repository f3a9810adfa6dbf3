namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// How a host's framing configuration is chosen: by the framed layer's type or by a framing
    /// configuration.
    /// </summary>
    public enum ConfigurationPickMode
    {
        ByFrameLayerType,
        ByFramingConfig
    }
}

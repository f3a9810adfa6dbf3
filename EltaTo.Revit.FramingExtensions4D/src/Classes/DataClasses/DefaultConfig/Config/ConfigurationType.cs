namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// The kind of a framing configuration, one for each kind of framed layer (see
    /// ConfigurationTypeToFrameLayerTypeMapper). NONE is the zero value: a layer with no
    /// configuration.
    /// </summary>
    public enum ConfigurationType
    {
        NONE,
        Wood,
        WoodNailer,
        Siding,
        VerticalSiding,
        WoodLog,
        Batting,
        SecondaryFrame,
        Steel,
        Custom
    }
}

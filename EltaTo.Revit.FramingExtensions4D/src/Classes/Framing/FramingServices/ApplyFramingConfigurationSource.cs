namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// What a configuration is applied from: a frame or an opening.
    /// </summary>
    public enum ApplyFramingConfigurationSource
    {
        Frame,
        Opening
    }
}

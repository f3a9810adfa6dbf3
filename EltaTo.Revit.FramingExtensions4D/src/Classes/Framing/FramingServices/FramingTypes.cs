using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// The kinds of framing configuration that the framing service treats apart from the others.
/// </summary>
public static class FramingTypes
{
    /// <summary>
    /// A custom configuration frames the free openings too: the generic openings that stand in
    /// the host without being hosted by it are joined to the host before it is framed.
    /// </summary>
    public const ConfigurationType USE_FOR_FREE_OPENINGS = ConfigurationType.Custom;
}

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A configuration saved to XML by name in the folder of a framing configuration.
    /// </summary>
    public interface IXmlConfigurationBaseWithConfigurationData<T> : IXmlConfigurationBase
    {
        /// <summary>
        /// Writes the configuration into the folder of the framing configuration, under the given
        /// name or its own; returns it, or a copy read back from the file when one is asked for.
        /// </summary>
        T Persist(FrameConfigurationData confData, string name = "", bool returnCopy = false);
    }
}

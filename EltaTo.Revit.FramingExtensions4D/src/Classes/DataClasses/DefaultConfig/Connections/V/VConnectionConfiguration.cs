/*
 * An empty subclass of ConnectionConfigurationByHostTypes that adds no members of its own.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V
{
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
    public class VConnectionConfiguration : ConnectionConfigurationByHostTypes
    {
    }
}

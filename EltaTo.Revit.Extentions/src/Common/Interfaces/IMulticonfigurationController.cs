/*
 * Contract for a controller over several named configurations: a default handler, renaming with a
 * success flag, and lookups of names and the library location.
 */
namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IMulticonfigurationController
    {
        IDefaultConfigurationControler DefaultConfiguration { get; set; }
        bool ChangeConfigurationName(string newName);
        string GetConfigurationName();
        string GetLibraryLocation();
        string GetSerializationName();
    }
}

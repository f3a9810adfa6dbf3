namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// A configuration kept in an XML file that writes itself; a blank name means its own
    /// ConfigurationName.
    /// </summary>
    public interface IXmlConfigurationWithPersistance<T> : IXmlConfiguration
    {
        bool Persist(string name = "");
    }
}

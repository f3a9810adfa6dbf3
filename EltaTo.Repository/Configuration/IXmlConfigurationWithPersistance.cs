namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// A configuration that writes itself; a blank name means its own ConfigurationName.
    /// </summary>
    public interface IXmlConfigurationWithPersistance<T>
    {
        bool Persist(string name = "");
    }
}

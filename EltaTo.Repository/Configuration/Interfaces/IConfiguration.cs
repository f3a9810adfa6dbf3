namespace EltaTo.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A stored configuration, known by its name and its GUID.
    /// </summary>
    public interface IConfiguration
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
    }
}

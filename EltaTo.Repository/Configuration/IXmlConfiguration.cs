using EltaTo.Repository.Configuration.Interfaces;

namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// A configuration kept as an XML file; a predefined one cannot be deleted.
    /// </summary>
    public interface IXmlConfiguration : IConfiguration
    {
        bool IsPedefinedConfig { get; set; }
    }
}

using EltaTo.Repository.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A configuration saved to XML by name (its name, its GUID, whether it came with the product),
    /// and whether all its types were found in the open project (worked out after loading).
    /// </summary>
    public interface IXmlConfigurationBase : IXmlConfiguration
    {
        bool IsValid { get; set; }
    }
}

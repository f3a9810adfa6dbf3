namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A configuration saved to XML by name: its name, its GUID, whether it came with the product,
    /// and whether all its types were found in the open project (worked out after loading).
    /// </summary>
    public interface IXmlConfigurationBase
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }

        bool IsPedefinedConfig { get; set; }

        bool IsValid { get; set; }
    }
}

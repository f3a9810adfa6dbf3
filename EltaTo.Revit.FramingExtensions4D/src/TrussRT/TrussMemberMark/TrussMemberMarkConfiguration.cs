/*
 * Named truss member mark configuration that holds separate roof and floor mark groups and is
 * saved as XML in the repository's configuration folder.
 */
using System.IO;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;

public class TrussMemberMarkConfiguration : IXmlConfiguration, IConfiguration, IXmlConfigurationWithPersistance<TrussMemberMarkConfiguration>
{
    public string ConfigurationName { get; set; }
    public string GUID { get; set; }
    public bool IsPedefinedConfig { get; set; }

    public TrussMemberMarkGroup RoofMemberMarks { get; set; }
    public TrussMemberMarkGroup FloorMemberMarks { get; set; }


    /// <summary>
    /// An empty or whitespace name saves to ConfigurationName plus .xml, so Persist("") on the
    /// default writes "Default Configuration.xml". Any other name saves to that name plus .xml.
    /// Returns true whenever serialization completes.
    /// </summary>
    public bool Persist(string name = "")
    {
        var path = TrussMemberMarkRepository.GetPathToConfigs();
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);
        if (string.IsNullOrWhiteSpace(name))
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
        else
            ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));

        return true;
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Repository.Common;
using EltaTo.Repository.Data.Factory.Implemantations;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.Extentions.Common.ConfigurationFiles;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

/// <summary>
/// The smart details configurations of one folder (one host category), one XML file each, and
/// the default configuration named in the folder's default file.
/// </summary>
public class SmartDetailsConfigurationRepository : IConfigurationFilesRepositorySimple<SmartDetailsConfiguration>
{
    private readonly XmlRepositoryFullReaderFactory<SmartDetailsConfiguration> _fileRepFactory =
        new XmlRepositoryFullReaderFactory<SmartDetailsConfiguration>();

    /// <summary>
    /// Reads the folder, creating it when missing.
    /// </summary>
    public SmartDetailsConfigurationRepository(string path, Document doc)
    {
        Path = path;
        Directory.CreateDirectory(path);
        DefaultConfigInfo = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(path);
        ReLoad();
    }

    private SmartDetailsConfigurationRepository()
    {
    }

    /// <summary>
    /// The folder read; null for a repository filled in memory.
    /// </summary>
    public string Path { get; }

    public IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> Configurations { get; private set; } =
        new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>();

    public DefaultConfigurationNameAndCategoryProvider DefaultConfigInfo { get; set; }

    /// <summary>
    /// A repository with no folder behind it, filled through SetConfigurations.
    /// </summary>
    public static SmartDetailsConfigurationRepository GetDummyRepository()
    {
        return new SmartDetailsConfigurationRepository();
    }

    public void SetConfigurations(List<DeserializedObjectFromFile<SmartDetailsConfiguration>> configurations)
    {
        Configurations = configurations;
    }

    /// <summary>
    /// Reads every configuration file of the folder again; the default file and files that do
    /// not read as a configuration are left out.
    /// </summary>
    public void ReLoad()
    {
        if (string.IsNullOrEmpty(Path) || !Directory.Exists(Path))
        {
            return;
        }

        var configurations = new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>();
        foreach (var file in Directory.GetFiles(Path, "*.xml", SearchOption.TopDirectoryOnly))
        {
            if (System.IO.Path.GetFileName(file) == DefaultConfigurationNameAndCategoryProvider.FileName)
            {
                continue;
            }
            var fileRep = _fileRepFactory.Construct(file);
            var item = fileRep.Load();
            if (item != null)
            {
                configurations.Add(new DeserializedObjectFromFile<SmartDetailsConfiguration>(item, file) { FileRep = fileRep });
            }
        }
        Configurations = configurations;
    }

    /// <summary>
    /// The configuration named in the default file, else the first one not named "-1".
    /// </summary>
    public DeserializedObjectFromFile<SmartDetailsConfiguration> GetDefaultConfig()
    {
        return Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo?.ConfigurationName)
               ?? Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
    }

    public List<SmartDetailsConfiguration> GetConfigBaseInfo(bool addToCount = false)
    {
        return Configurations.Where(x => x != null).Select(x => x.Item).ToList();
    }

    /// <summary>
    /// Writes a default configuration of the category into the folder, adds it to the list
    /// given and reads the folder again.
    /// </summary>
    public void CreateDefaultConfiguration(SmartDetailsConfigurationType configType, string folderPath,
        ObservableCollectionEx<TreeViewNodeProvider> treeNodes, List<SmartDetailsConfiguration> configurations,
        string categoryName)
    {
        var configuration = SmartDetailsConfiguration.GetDefaultConfiguration(configType, categoryName);
        configuration.ElementCategory = categoryName;
        configuration.Persist(folderPath, "", treeNodes);
        configurations.Add(configuration);
        ReLoad();
    }
}

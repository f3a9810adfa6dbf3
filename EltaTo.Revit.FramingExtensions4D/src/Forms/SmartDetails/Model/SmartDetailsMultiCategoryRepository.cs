/*
 * Gathers smart detail configurations from one subfolder per supported host category into one
 * list. The public constructor seeds an empty root folder from the component library, reads the
 * default configuration info and calls ReLoad. ReLoad builds a migrated repository for each
 * category folder through SmartDetailsConfigurationRepositoryFactory and seeds any empty category
 * from the library defaults. GetDummyRepository instead wraps a single configuration with no
 * folder behind it, and GetDefaultConfig and GetConfigBaseInfo read the combined list.
 */
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.Extentions.Common.ConfigurationFiles;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

using Autodesk.Revit.DB;

using System.IO;

using EltaTo.Utilities;

using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

public class SmartDetailsMultiCategoryRepository : IConfigurationFilesRepositorySimple<SmartDetailsConfiguration>
{
    private readonly string _path;
    private readonly Document _doc;
    private readonly SmartDetailsConfigurationType _configType;
    public IEnumerable<DeserializedObjectFromFile<SmartDetailsConfiguration>> Configurations { get; private set; }
    public DefaultConfigurationNameAndCategoryProvider DefaultConfigInfo { get; set; }
    /// <summary>
    /// Any exception is swallowed, so a failed load can leave DefaultConfigInfo or Configurations
    /// null.
    /// </summary>
    public SmartDetailsMultiCategoryRepository(string path, Document doc, SmartDetailsConfigurationType configType)
        : this(doc, configType)
    {
        try
        {
            _path = path;
            Directory.CreateDirectory(_path);
            if (InputOutputUtilities.IsDirectoryEmpty(_path))
            {

                string compPath = AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
                // Split configurations are seeded from the splits subfolder of the library path;
                // other types copy the whole library folder.
                if (configType == SmartDetailsConfigurationType.Splits)
                {
                    compPath = System.IO.Path.Combine(compPath, DetailsConfigurationManagerBase.SplitsRepositoryFolderName);
                }
                InputOutputUtilities.CopyDirectoryAndSubDirectories(compPath, _path, true, "*.*");
            }

            DefaultConfigInfo = DefaultConfigurationNameAndCategoryProvider.GetDefaultConfigInfo(_path);

            ReLoad();
        }
        catch
        {
        }
    }
    private SmartDetailsMultiCategoryRepository(Document doc, SmartDetailsConfigurationType configType)
    {
        _configType = configType;
        _doc = doc;
    }

    public static SmartDetailsMultiCategoryRepository GetDummyRepository(SmartDetailsConfiguration externalConfigFromElement, Document doc, SmartDetailsConfigurationType configType)
    {
        // The default name and group come from the given configuration itself, and the list holds
        // only that configuration, wrapped with a null second argument.
        var repository = new SmartDetailsMultiCategoryRepository(doc, configType);
        repository.DefaultConfigInfo = new DefaultConfigurationNameAndCategoryProvider
        {
            ConfigurationName = externalConfigFromElement.ConfigurationName,
            GroupName = externalConfigFromElement?.ConfigurationGroup?.Groups?.FirstOrDefault()?.Name,

        };

        repository.Configurations = new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>
        {
            new DeserializedObjectFromFile<SmartDetailsConfiguration>(externalConfigFromElement, null)
        };
        return repository;

    }
    public void ReLoad()
    {
        var configsAll = new List<DeserializedObjectFromFile<SmartDetailsConfiguration>>();
        var supportedCategoriesFolderNames = GetFolderNamesOfSupportedCategories();
        foreach (var supportedCategoryFolderName in supportedCategoriesFolderNames)
        {
            string repositoryFolderName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(supportedCategoryFolderName);
            var path = Path.Combine(_path, repositoryFolderName);
            var repositoryPerCategory = SmartDetailsConfigurationRepositoryFactory.Get(path, _doc, _configType);
            if (!repositoryPerCategory.Configurations.Any())
            {
                // Defaults are looked up under the category display folder name, while the copy
                // target uses the converted repository folder name.
                var componentLibraryPath = Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "DefaultConfigurations", supportedCategoryFolderName);
                InputOutputUtilities.CopyDirectoryAndSubDirectories(componentLibraryPath, path, true, "*.*");
                repositoryPerCategory = SmartDetailsConfigurationRepositoryFactory.Get(path, _doc, _configType);
            }
            configsAll.AddRange(repositoryPerCategory.Configurations);
        }
        // Assigned only after every category has loaded, so an exception part way through leaves
        // the previous list in place.
        Configurations = configsAll;
    }
    private List<string> GetFolderNamesOfSupportedCategories()
    {
        var supportedCategories = AvailableCategoriesForDetailsConfigurationConverter.GetSmartDetailsAvailableHostCategoriesBic();
        // Split configurations use the split category set instead of the host categories.
        if (_configType == SmartDetailsConfigurationType.Splits)
        {
            supportedCategories = SmartDetailsGlobalSettings.GetSmartDetailsCategoriesForSplit();
        }
        return ConfigurationsGroupingByCategory.GetCategoriesFolderNames(supportedCategories, false);
    }
    public DeserializedObjectFromFile<SmartDetailsConfiguration> GetDefaultConfig()
    {
        try
        {
            // Matches by the default configuration name. If nothing matches or the lookup throws,
            // for example when DefaultConfigInfo is null, it falls back to the first configuration
            // whose name is not "-1", or returns null when none exists or Configurations is null.
            var configuration = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo.ConfigurationName);

            if (configuration != null)
            {
                return configuration;
            }
        }
        catch
        {
        }
        return Configurations?.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
    }

    public List<SmartDetailsConfiguration> GetConfigBaseInfo(bool addToCount = false)
    {
        List<SmartDetailsConfiguration> configBases =new List<SmartDetailsConfiguration>();
        try
        {
            // Null entries are skipped; a null Configurations throws inside the try, which is
            // caught, and an empty list is returned.
            foreach (var item in Configurations)
            {
                if (item != null)
                {
                    configBases.Add(item.Item);

                }
            }
        }
        catch { }
        return configBases;
    }

}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

namespace EltaTo.Revit.SmartTags.ConfigWindows;

/// <summary>
/// The tagging configurations of the repository folder, each with the file it is kept in.
/// </summary>
public class TaggingConfigRepositoryManager : IConfigurationFilesRepositorySimple<TaggingConfiguration>
{
    private List<DeserializedObjectFromFile<TaggingConfiguration>> _configurations = new List<DeserializedObjectFromFile<TaggingConfiguration>>();

    public IEnumerable<DeserializedObjectFromFile<TaggingConfiguration>> Configurations => _configurations;

    public void ReLoad()
    {
        _configurations = TaggingRepository.GetTaggingConfigs()
            .Select(configuration => new DeserializedObjectFromFile<TaggingConfiguration>(
                configuration, Path.Combine(TaggingRepository.RepositoryPath, configuration.Name + ".xml")))
            .ToList();
    }

    /// <summary>
    /// The first configuration; a default one, kept in no file, when the folder holds none.
    /// </summary>
    public DeserializedObjectFromFile<TaggingConfiguration> GetDefaultConfig()
    {
        return _configurations.FirstOrDefault()
               ?? new DeserializedObjectFromFile<TaggingConfiguration>(TaggingConfiguration.CreateDefault(), null);
    }
}

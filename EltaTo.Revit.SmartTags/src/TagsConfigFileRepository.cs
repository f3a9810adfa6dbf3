/*
 * Builds the configuration folder path once, at type initialization, from the repository library
 * root, WorkShop and the tagging repository path.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using System.IO;

namespace EltaTo.Revit.SmartTags; 

public static class TagsConfigFileRepository
{
    public static readonly string ConfigurationFilePath =
        Path.Combine(ConfigurationPaths.RepositoryBimCadLibrary, "WorkShop", TaggingRepository.RepositoryPath);
}

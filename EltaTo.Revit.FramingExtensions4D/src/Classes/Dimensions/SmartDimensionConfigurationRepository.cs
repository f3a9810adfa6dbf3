using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// The smart dimension configurations of the framing tools: one XML file each in a folder per
    /// unit system ("Metric" or "Imperial") under the main folder. A folder that holds none gets the
    /// default configuration when the repository is asked for.
    /// </summary>
    public class SmartDimensionConfigurationRepository : ConfigurationFileRepository<MeasureConfiguration>
    {
        /// <summary>
        /// Name of the configuration written into an empty folder.
        /// </summary>
        public const string DefaultConfigurationName = "Default";

        /// <summary>
        /// The folder is the one of the document's unit system.
        /// </summary>
        public SmartDimensionConfigurationRepository(string folder, Document doc)
            : base(folder)
        {
        }

        public static string GetPathToFrameDimensioningNewConfigurationsMainFolder()
        {
            return Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Smart Dimensions Configurations");
        }

        /// <summary>
        /// True when the folder or one of its unit folders holds a configuration file.
        /// </summary>
        public static bool HasConfigurations(string folder)
        {
            return !string.IsNullOrEmpty(folder) && Directory.Exists(folder) &&
                   Directory.EnumerateFiles(folder, "*.xml", SearchOption.AllDirectories).Any();
        }

        /// <summary>
        /// The configurations of the document's unit system in the main folder.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc)
        {
            return GetRepository(doc, Path.Combine(GetPathToFrameDimensioningNewConfigurationsMainFolder(), doc.DisplayUnitSystem.GetLibraryName()));
        }

        /// <summary>
        /// The configurations in the folder; when it holds none, the default configuration is
        /// written there first.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc, string folder)
        {
            var repository = new SmartDimensionConfigurationRepository(folder, doc);
            if (!repository.Get().Any())
            {
                repository.Save(new DefaultMeasureConfigurationFactory().Create(DefaultConfigurationName));
            }

            return repository;
        }
    }
}

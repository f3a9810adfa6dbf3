using System.Collections.Generic;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration
{
    /// <summary>
    /// The stored sheathing configurations or part (paneling) configurations, by the type asked
    /// for: each kind is read from the folder its configurations are saved to.
    /// </summary>
    public class PartOrSheathingConfigurationVmRepository<T> : GenericRepository<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        private PartOrSheathingConfigurationVmRepository() : base(false)
        {
        }

        /// <summary>
        /// A new repository with the configuration files of its folder read.
        /// </summary>
        public static PartOrSheathingConfigurationVmRepository<T> GetRepository()
        {
            var result = new PartOrSheathingConfigurationVmRepository<T>();
            result.Init();
            return result;
        }

        public override string GetPath()
        {
            return typeof(T) == typeof(SheathingConfigurationVM)
                ? GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath()
                : GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }

        /// <summary>
        /// Part configurations read from files of the older format take their opening settings
        /// from the older offsets; files with neither get the default ones.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            foreach (var config in configs)
            {
                if (config.Item is PartConfigurationVM part)
                {
                    part.MigrateObsoleteOpeningOffsetsSettings();
                }
            }
            return configs;
        }
    }
}

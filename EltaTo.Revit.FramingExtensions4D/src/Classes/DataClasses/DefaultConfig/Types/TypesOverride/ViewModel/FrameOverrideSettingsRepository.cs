/*
 * Two repositories read the same FrameTypesOverrideSettings model from different folders. One
 * reads the component library folder for the current unit system. The other reads the framing
 * tools main folder and is reached through GetRepository. If the main folder yields nothing, each
 * library configuration is persisted and the repository reloads. If it is still empty, a default
 * configuration built around the first cached beam type is persisted and reloaded. After every
 * read, each configuration is checked against the document's types.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.Persistance;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.AppDomainUtils;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    // special repository that copies files from library when no configuratino were found. If no library found will create new
    public class FrameOverrideSettingsRepositoryFromLibrary : GenericRepository<FrameTypesOverrideSettings>
    {
        public FrameOverrideSettingsRepositoryFromLibrary() : base(true)
        {
           
        }

        public override string GetPath()
        {
            // The path is the library folder for metric or imperial plus the shared relative
            // folder name, so both repositories use the same subfolder name.
            return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), FrameOverrideSettingsRepository.RelativeConfigurationPath);
        }
    }

    public class FrameOverrideSettingsRepository : GenericRepository<FrameTypesOverrideSettings>
    {
        internal const string RelativeConfigurationPath = "Frame Override Configurations";

        private readonly Document _doc;
        public static FrameOverrideSettingsRepository GetRepository(Document doc)
        {
            // Init loads the folder before CheckIfAnyAvailable inspects Configurations. The
            // constructor is private, so this factory is the only way to build the class.
            var repo = new FrameOverrideSettingsRepository(doc);
            repo.Init();
            repo.CheckIfAnyAvailable();
            return repo;
        }

        private FrameOverrideSettingsRepository(Document doc) : base(false)
        {
            _doc = doc;
        }

        // if no configuration found - system will try to copy all from the library and when no library provided will create new
        private void CheckIfAnyAvailable()
        {
            if (!Configurations.Any())
            {
                OnNoConfigurationFoundCopyFromLibrary();
                // if still no config
                if (!Configurations.Any())
                {
                    // select first available beam type as placeholder
                    var type = GLOBAL_SETTINGS.GlobalBeamsCache.GetBeamTypes(GLOBAL_STATE.GetCurrentStructuralMaterialType())
                        .FirstOrDefault();

                    // This starts as an empty SerializedTypeByDepth, so a default configuration is
                    // still written when the cache has no beam type for the current structural
                    // material.
                    SerializedTypeByDepth placeholderType = new ();
                    if (type != null)
                    {
                        placeholderType = new SerializedTypeByDepth(type);
                    }
                 
                    // create default config
                    FrameTypesOverrideSettings.CreateDefaultConfiguration(placeholderType).Persist();
                    // The reload makes the freshly persisted default appear in Configurations.
                    ReLoad();
                }
            }
        }

        private void OnNoConfigurationFoundCopyFromLibrary()
        {
            try
            {
                var repos = new FrameOverrideSettingsRepositoryFromLibrary();
                var libraryConfigs = repos.Configurations;
                foreach (var libraryConfig in libraryConfigs)
                {
                    // Each library item is persisted as read. An exception at any item skips the
                    // remaining items and the reload, and CheckIfAnyAvailable then falls back to
                    // the default configuration if Configurations is still empty.
                    libraryConfig.Item.Persist();
                }
                ReLoad();
            }
            catch
            {
            }
        }

        // check that all types in the configuration exist in document
        protected override IEnumerable<DeserializedObjectFromFile<FrameTypesOverrideSettings>> OnAllConfigurationsWasReadFromRepository(
            IEnumerable<DeserializedObjectFromFile<FrameTypesOverrideSettings>> configs)
        {
            try
            {
                foreach (var conf in configs)
                {
                    // The return value of IsAllTypesValid is not used here. An exception stops the
                    // checks for the remaining configurations, but the sequence is returned
                    // unchanged either way.
                    conf.Item.IsAllTypesValid(_doc);
                }
            }
            catch
            {
            }
            return configs;
        }

        // metric or imperial
        public override string GetPath()
        {
            // This repository always reads from the subfolder with the metric or imperial prefix.
            return GetPathToConfigs(true);
        }

        // common for all calsses
        public static string GetPathToConfigs(bool addMetricImperial = true)
        {
            string baseFolder = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), FrameOverrideSettingsRepository.RelativeConfigurationPath);
            if (addMetricImperial)
            {
                // With addMetricImperial true the result is main tool folder, then Frame Override
                // Configurations, then CONF_PREFIX. With false it stops at Frame Override
                // Configurations.
                baseFolder = Path.Combine(baseFolder, GLOBAL_PARAMETERS.CONF_PREFIX);
            }
            try
            {
                // Failures while creating the folder are ignored and the path is returned anyway,
                // so a caller can receive a folder that does not exist.
                if (!Directory.Exists(baseFolder))
                {
                    Directory.CreateDirectory(baseFolder);
                }
            }
            catch { }
            return baseFolder;
        }
    }
}

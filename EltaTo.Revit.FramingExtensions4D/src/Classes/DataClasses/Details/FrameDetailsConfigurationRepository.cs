/*
 * Provides two file-based repositories of detail configurations. One reads the shipped component
 * library, and the other reads the user's frame details folder. GetRepository calls Init and then
 * checks for content: when nothing loads, it reloads, and if still empty it copies every library
 * configuration into the user folder through Persist and reloads once more. After each read, every
 * loaded configuration gets its additional tabs padded. The last used configuration name is stored
 * and read through a name provider in the same user folder.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsConfigurationRepositoryFromLibrary : GenericRepository<FrameDetailsConfiguration>
    {
        public override string GetPath()
        {
            // Path is library root, then unit type subfolder, then "Details Configurations".
            return System.IO.Path.Combine(EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath(), EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibraryUnitType(), "Details Configurations");
        }

        public FrameDetailsConfigurationRepositoryFromLibrary() : base(true)
        {

        }
    }

    public class FrameDetailsConfigurationRepository : GenericRepository<FrameDetailsConfiguration>, IGetRepositoryWithMaybe<string>, IGetRepositoryWithId<string>
    {
        /// <summary>
        /// The constructor is protected, so instances come from GetRepository or from a derived
        /// class.
        /// </summary>
        protected FrameDetailsConfigurationRepository() : base(true)
        {

        }

        /// <summary>
        /// Init must run before CheckIfAnyAvailable, because the check reads Configurations.
        /// </summary>
        public static FrameDetailsConfigurationRepository GetRepository()
        {
            var returnValue = new FrameDetailsConfigurationRepository();
            returnValue.Init();
            
            returnValue.CheckIfAnyAvailable();
            return returnValue;
        }

        /// <summary>
        /// If the library copy also yields nothing, the repository stays empty. The result of
        /// Persist is not checked, so a configuration that fails to write is simply absent after
        /// the second reload.
        /// </summary>
        protected void CheckIfAnyAvailable()
        {
            if (!Configurations.Any())
            {
                ReLoad();
                if (!Configurations.Any())
                {
                    var repository = new FrameDetailsConfigurationRepositoryFromLibrary();
                    repository.Init();
                    foreach (var configuration in repository.Configurations)
                    {
                        // Persist without a name writes under ConfigurationName to
                        // GLOBAL_PARAMETERS.GetFrameDetailsConfigPath(), the same folder GetPath
                        // returns, so the following ReLoad picks the copies up.
                        configuration.Item.Persist();
                    }
                    ReLoad();
                }
            }
        }

        /// <summary>
        /// Reading DetailsOnStud creates and initialises it if needed, and reading
        /// AdditionalDetails creates a seeded one when null. Existing tab lists are padded to six.
        /// Errors are swallowed, and the same sequence is returned.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> configs)
        {
            try
            {
                configs.ForEachExt((x) =>
                {
                    x.Item?.AdditionalDetails?.InitAdditionalTabs(x.Item?.DetailsOnStud);
                });
            }
            catch
            {
                //ignored
            }
            

            return configs;
        }
        
        /// <summary>
        /// The GUID is fixed, so this default keeps the same identity each time it is built.
        /// Nothing here persists it.
        /// </summary>
        public static FrameDetailsConfiguration GetDefaultConfigWhenEmpty()
        {
            return new FrameDetailsConfiguration()
            {
                ConfigurationName = "Default Configuration",
                GUID = "CD334AC6-6967-43B7-B28C-C316ED0851D4",
                IsPedefinedConfig = true
            };
        }

        public override string GetPath()
        {
            return GetFrameDetailsConfigPath();
        }

        /// <summary>
        /// Returns loaded configuration names in load order, skipping null items and keeping
        /// duplicates. The list is empty when Configurations is null.
        /// </summary>
        public List<string> Get()
        {
            var returnList = new List<string>();
            if (Configurations != null)
            {
                foreach (var deserializedObjectFromFile in Configurations)
                {
                    if (deserializedObjectFromFile.Item != null)
                    {
                        returnList.Add(deserializedObjectFromFile.Item.ConfigurationName);
                    }
                }
            }
            return returnList;
        }

        public CollectionExtensions.Maybe<string> Get(string id)
        {
            return null;
        }
        
        
       

        /// <summary>
        /// Reads the remembered name from the provider bound to the user details folder.
        /// </summary>
        public static string GetLastUsedConfigurationName()
        {
            var last =
                new EltaTo.Repository.Configuration.DefaultConfigurationNameProvider(GetFrameDetailsConfigPath());
            return last.GetDefaultConfig().ConfigurationName;
        }

        /// <summary>
        /// Writes the remembered name through the same provider, so GetLastUsedConfigurationName
        /// returns it afterwards.
        /// </summary>
        public static void SetLastUsedConfigurationName(string configurationName)
        {
            var last =
                new EltaTo.Repository.Configuration.DefaultConfigurationNameProvider(GetFrameDetailsConfigPath());
            last.ConfigurationName = configurationName;
            last.Persist();
        }
        
        private static string GetFrameDetailsConfigPath()
        {
            return GLOBAL_PARAMETERS.GetFrameDetailsConfigPath();
        }
    }
}

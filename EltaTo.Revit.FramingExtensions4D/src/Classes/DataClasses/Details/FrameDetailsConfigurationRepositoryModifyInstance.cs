/*
 * Loads the detail configurations like the base repository but puts a given in-memory
 * configuration in the list. Any file configuration with the same name is dropped in its favour.
 * GetRepository hides the base factory and follows the same Init-then-check order. The padding of
 * additional tabs is applied to the injected configuration as well.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Common;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsConfigurationRepositoryModifyInstance : FrameDetailsConfigurationRepository
    {
        private FrameDetailsConfiguration _frameDetailsConfiguration;

        /// <summary>
        /// Implicitly uses the protected base constructor, and the instance configuration is stored
        /// before Init triggers the read hook.
        /// </summary>
        public FrameDetailsConfigurationRepositoryModifyInstance(FrameDetailsConfiguration instanceConfiguration)
        {
            _frameDetailsConfiguration = instanceConfiguration;
        }

        public static new FrameDetailsConfigurationRepositoryModifyInstance GetRepository(FrameDetailsConfiguration instanceConfiguration)
        {
            var returnValue = new FrameDetailsConfigurationRepositoryModifyInstance(instanceConfiguration);
            returnValue.Init();
            
            returnValue.CheckIfAnyAvailable();
            return returnValue;
        }

        protected override IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> configs)
        {
            if (configs != null)
            {
                // Example: files "A" and "B" with an instance named "B" give "A" from file, then
                // the instance wrapped with an empty file path at the end. The file copy of "B" is
                // excluded.
                configs = configs.Where(x => x.Item.ConfigurationName != _frameDetailsConfiguration.ConfigurationName).Concat(new DeserializedObjectFromFile<FrameDetailsConfiguration>[]{new DeserializedObjectFromFile<FrameDetailsConfiguration>(_frameDetailsConfiguration, "")});
                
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
            }
            

            return configs;
        }
    }
}

/*
 * Holds named selection-filter configurations and keeps them in step with a file repository.
 * SelectionFilterRulesConfiguration pairs a name and id with a recursive filter rule set.
 * ConfigurationsManager loads every stored configuration at construction and adds an unsaved
 * "Default" entry when none exist, so the list is never empty right after construction. Adding
 * changes only the in-memory list, deleting also reaches the repository, and saving writes one
 * configuration looked up by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Config;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class SelectionFilterRulesConfiguration : IConfiguration
    {
        public string Name { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Starts as an empty rule set, so a new configuration has a usable rules object before any
        /// rules are defined.
        /// </summary>
        public RecursiveFilterSetModel FilterRules { get; set; } = new RecursiveFilterSetModel();
    }


    public class ConfigurationsManager
    {
        public List<SelectionFilterRulesConfiguration> Configurations { get; } = new List<SelectionFilterRulesConfiguration>();

        private readonly ConfigurationFileRepository<SelectionFilterRulesConfiguration> _filterConfigurationsRepository;

        public ConfigurationsManager()
        {
            string filterConfigurationsPath = ConfigurationRepositoryPathUtils.GetOrCreatePathToSelectionFiltersConfigurations();
            _filterConfigurationsRepository = new ConfigurationFileRepository<SelectionFilterRulesConfiguration>(filterConfigurationsPath);
            Configurations.AddRange(_filterConfigurationsRepository.Get());

            if (Configurations.Any())
            {
                return;
            }

            var defaultConfiguration = new SelectionFilterRulesConfiguration
            {
                Name = "Default",
                Id = Guid.NewGuid()
            };

            Configurations.Add(defaultConfiguration);
        }

        /// <summary>
        /// Finds the configuration by comparing against the id's default string form, so callers
        /// pass Guid.ToString() output. An empty or unknown id saves nothing.
        /// </summary>
        public void SaveConfiguration(string configurationId)
        {
            if (string.IsNullOrEmpty(configurationId))
            {
                return;
            }

            var configurationToSave = Configurations.FirstOrDefault(configuration =>
                configuration.Id.ToString() == configurationId);

            if (configurationToSave != null)
            {
                _filterConfigurationsRepository.Save(configurationToSave);
            }
        }

        /// <summary>
        /// Returns null for an empty name or for a name already in use (exact, case-sensitive
        /// match). Otherwise the new configuration exists only in memory until SaveConfiguration
        /// writes it.
        /// </summary>
        public SelectionFilterRulesConfiguration AddConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
            {
                return null;
            }

            if (Configurations.FirstOrDefault(configuration => configuration.Name == configurationName) != null)
            {
                return null;
            }

            var newConfiguration = new SelectionFilterRulesConfiguration { Name = configurationName, Id = Guid.NewGuid() };
            Configurations.Add(newConfiguration);
            return newConfiguration;
        }

        /// <summary>
        /// Removes the first configuration with that name from the list, then deletes it from the
        /// repository by name. The repository call is skipped when no name matches or the removal
        /// fails.
        /// </summary>
        public void DeleteConfiguration(string configurationName)
        {
            if (string.IsNullOrEmpty(configurationName))
            {
                return;
            }

            var configuration = Configurations.FirstOrDefault(x => x.Name == configurationName);
            if (configuration == null)
            {
                return;
            }

            if (Configurations.Remove(configuration) != true)
            {
                return;
            }

            _filterConfigurationsRepository.Delete(configurationName);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// The groups that configurations of one kind can be assigned to, kept in one file of the
    /// application data. One repository a kind, so a group renamed in one window is renamed in all.
    /// </summary>
    public class ConfigurationsGroupRepository : IRepositoryWithMaybe<ConfigurationGroupItem>
    {
        private static readonly Dictionary<SmartDetailsConfigurationType, ConfigurationsGroupRepository> Repositories =
            new Dictionary<SmartDetailsConfigurationType, ConfigurationsGroupRepository>();

        private readonly XmlFileRepository<List<ConfigurationGroupItem>> _file;
        private List<ConfigurationGroupItem> _groups;

        private ConfigurationsGroupRepository(string fullPath)
        {
            _file = XmlFileRepository<List<ConfigurationGroupItem>>.Create(fullPath);
        }

        public static ConfigurationsGroupRepository GetRepository(SmartDetailsConfigurationType configType)
        {
            if (!Repositories.TryGetValue(configType, out var repository))
            {
                repository = new ConfigurationsGroupRepository(ApplicationData.GetFileName($"SmartDetailsConfigurationGroups{configType}.xml"));
                Repositories[configType] = repository;
            }
            return repository;
        }

        private List<ConfigurationGroupItem> Groups => _groups ?? (_groups = _file.Load() ?? new List<ConfigurationGroupItem>());

        public List<ConfigurationGroupItem> Get()
        {
            return Groups.ToList();
        }

        /// <summary>
        /// The group of the id, or of that name.
        /// </summary>
        public Maybe<ConfigurationGroupItem> Get(string id)
        {
            return Maybe<ConfigurationGroupItem>.Some(Groups.FirstOrDefault(g => g.Id == id) ?? Groups.FirstOrDefault(g => g.Name == id));
        }

        /// <summary>
        /// Adds the group, or takes it in place of the one of its id, and writes the groups; with
        /// no group, writes them as they are (after a group was renamed).
        /// </summary>
        public void Save(ConfigurationGroupItem item)
        {
            if (item != null)
            {
                var index = Groups.FindIndex(g => g.Id == item.Id);
                if (index >= 0)
                {
                    Groups[index] = item;
                }
                else
                {
                    Groups.Add(item);
                }
            }
            _file.Save(Groups);
        }

        public void Delete(ConfigurationGroupItem item)
        {
            if (item != null && Groups.RemoveAll(g => g.Id == item.Id) > 0)
            {
                _file.Save(Groups);
            }
        }
    }
}

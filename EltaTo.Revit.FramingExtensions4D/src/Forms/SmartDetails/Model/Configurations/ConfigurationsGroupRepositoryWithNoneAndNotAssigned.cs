/*
 * Wraps another group repository and puts two fixed items in front of its groups. Listing returns
 * the two items first, then the stored groups. A lookup by id checks the two items before asking
 * the wrapped repository. Saves and deletes pass through to the wrapped repository, except for the
 * two items, which are dropped without notice.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// The groups of a kind of configuration headed by the two choices that are no group: all
    /// configurations and those of no group. The two are offered for filtering only and are never
    /// written.
    /// </summary>
    public class ConfigurationsGroupRepositoryWithNoneAndNotAssigned : IRepositoryWithMaybe<ConfigurationGroupItem>
    {
        private readonly IRepositoryWithMaybe<ConfigurationGroupItem> _groups;
        /// <summary>
        /// Made once per instance. The two items are matched only by id, so a stored group that
        /// shares an id with one of them is hidden from Get(id) and can't be saved or deleted
        /// through this class.
        /// </summary>
        private readonly List<ConfigurationGroupItem> _choices = new List<ConfigurationGroupItem>
        {
            ConfigurationGroupItem.GetNoneItem(),
            ConfigurationGroupItem.GetNotAssignedItem()
        };

        public ConfigurationsGroupRepositoryWithNoneAndNotAssigned(IRepositoryWithMaybe<ConfigurationGroupItem> groups)
        {
            _groups = groups;
        }

        public static ConfigurationsGroupRepositoryWithNoneAndNotAssigned GetRepository(SmartDetailsConfigurationType configType)
        {
            return new ConfigurationsGroupRepositoryWithNoneAndNotAssigned(ConfigurationsGroupRepository.GetRepository(configType));
        }

        public List<ConfigurationGroupItem> Get()
        {
            return _choices.Concat(_groups.Get()).ToList();
        }

        public Maybe<ConfigurationGroupItem> Get(string id)
        {
            var choice = _choices.FirstOrDefault(c => c.Id == id);
            return choice != null ? Maybe<ConfigurationGroupItem>.Some(choice) : _groups.Get(id);
        }

        public void Save(ConfigurationGroupItem item)
        {
            if (!IsChoice(item))
            {
                _groups.Save(item);
            }
        }

        public void Delete(ConfigurationGroupItem item)
        {
            if (!IsChoice(item))
            {
                _groups.Delete(item);
            }
        }

        private bool IsChoice(ConfigurationGroupItem item)
        {
            // A null item is not a choice, so Save and Delete hand null on to the wrapped
            // repository.
            return item != null && _choices.Any(c => c.Id == item.Id);
        }
    }
}

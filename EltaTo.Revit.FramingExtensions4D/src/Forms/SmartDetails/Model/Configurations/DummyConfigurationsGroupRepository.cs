/*
 * Serves the groups of one configuration from memory. The constructor copies the configuration's
 * groups after a leading none item, and Get, Save and Delete only read or change that list.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// The groups of the one configuration read from an element, held in memory: the configuration
    /// is shown on its own and nothing is written.
    /// </summary>
    public class DummyConfigurationsGroupRepository : IRepositoryWithMaybe<ConfigurationGroupItem>
    {
        private readonly List<ConfigurationGroupItem> _groups;

        public DummyConfigurationsGroupRepository(SmartDetailsConfiguration configuration)
        {
            // The none item goes first even when the configuration or its group is null, so a new
            // repository holds at least one item.
            _groups = new List<ConfigurationGroupItem> { ConfigurationGroupItem.GetNoneItem() };
            _groups.AddRange(configuration?.ConfigurationGroup?.Groups ?? new List<ConfigurationGroupItem>());
        }

        public List<ConfigurationGroupItem> Get()
        {
            return _groups.ToList();
        }

        public Maybe<ConfigurationGroupItem> Get(string id)
        {
            // Id is tried first, then Name. When neither matches, Some receives null.
            return Maybe<ConfigurationGroupItem>.Some(_groups.FirstOrDefault(g => g.Id == id) ?? _groups.FirstOrDefault(g => g.Name == id));
        }

        public void Save(ConfigurationGroupItem item)
        {
            // An item whose Id is already in the list is ignored, not replaced.
            if (item != null && _groups.All(g => g.Id != item.Id))
            {
                _groups.Add(item);
            }
        }

        public void Delete(ConfigurationGroupItem item)
        {
            _groups.RemoveAll(g => g.Id == item?.Id);
        }
    }
}

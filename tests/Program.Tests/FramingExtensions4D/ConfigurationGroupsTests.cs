/*
 * Tests that ConfigurationGroupVm.New creates groups under the first free name and saves each
 * through its repository. Groups is an in-memory repository: Get returns a copy of the list, Get
 * by id matches on Name, Save skips null and stored items, and Delete removes.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class ConfigurationGroupsTests
    {
        private class Groups : IRepositoryWithMaybe<ConfigurationGroupItem>
        {
            public readonly List<ConfigurationGroupItem> Items = new List<ConfigurationGroupItem>();

            public List<ConfigurationGroupItem> Get() => Items.ToList();

            public Maybe<ConfigurationGroupItem> Get(string id) =>
                Maybe<ConfigurationGroupItem>.Some(Items.FirstOrDefault(g => g.Name == id));

            public void Save(ConfigurationGroupItem item)
            {
                // Skipping stored items means saving the same group twice keeps one entry.
                if (item != null && !Items.Contains(item))
                    Items.Add(item);
            }

            public void Delete(ConfigurationGroupItem item) => Items.Remove(item);
        }

        [Fact]
        public void NewGroupTakesTheFirstFreeNameAndIsListed()
        {
            var groups = new Groups();
            var vm = new ConfigurationGroupVm(new ConfigurationGroup(), groups);

            // The first call takes "New Group". With that taken, the second gets "New Group2".
            // Both are listed in the view model and neither is selected.
            vm.New();
            vm.New();

            Assert.Equal(new[] { "New Group", "New Group2" }, groups.Items.Select(g => g.Name));
            Assert.Equal(2, vm.Items.Count);
            Assert.All(vm.Items, item => Assert.False(item.IsSelected));
        }
    }
}

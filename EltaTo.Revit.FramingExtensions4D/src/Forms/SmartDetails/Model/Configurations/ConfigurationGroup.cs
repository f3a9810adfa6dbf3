using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// The groups a configuration is assigned to.
    /// </summary>
    public class ConfigurationGroup
    {
        public List<ConfigurationGroupItem> Groups { get; set; } = new List<ConfigurationGroupItem>();

        /// <summary>
        /// Whether the configuration is in the group; a group it keeps that is no longer among the
        /// available ones does not count.
        /// </summary>
        public bool ContainsGroup(ConfigurationGroupItem group, IEnumerable<ConfigurationGroupItem> availableGroups)
        {
            return group != null &&
                   Groups.Any(g => g.Id == group.Id) &&
                   availableGroups.Any(g => g.Id == group.Id);
        }
    }
}

/*
 * Keeps a set of named rename schemes and the GUID of the current one, and loads them from or
 * saves them to an XML file at ConfigFilePath. Each scheme (RenameConfig) holds a list of
 * ParameterInfoRename parts and a GUID made when it is created. Updates and removals match schemes
 * by that GUID, never by name, so renaming a scheme keeps its identity. OpenConfiguration always
 * returns an object, which may have a null scheme list, so Add, UpdateRenameCofig and
 * GetConfigNames each handle null.
 */
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration
{
    public class RenameConfiguration
	{
		public string ConfigFilePath { get; set; }
		public string CurrentConfigGuid;
		public List<RenameConfig> RenameConfigs;
		public RenameConfiguration()
        {
		}
        public RenameConfiguration(string configFilePath)
        {
            ConfigFilePath = configFilePath;
        }
        public static RenameConfiguration OpenConfiguration(string configFilePath)
        {

            RenameConfiguration config = null;
            try
            {
                // A read error or a result of another type both end as null and are replaced below
                // by an empty configuration tied to the same path.
                config = ApplicationData.DeserializeXml(typeof(RenameConfiguration), configFilePath) as RenameConfiguration;
            }
            catch
            {
                config = null;
            }
            if(config == null) {
                config = new RenameConfiguration(configFilePath);
            }
			return config;
        }
		
		/// <summary>
		/// Schemes are written sorted by name, so the file order does not follow insertion order.
		/// A save error is shown to the user.
		/// </summary>
		public void SaveConfiguration()
		{
            try
			{
				if (RenameConfigs != null && RenameConfigs.Count > 0)
				{
					// OrderBy is stable, so schemes with the same name keep their relative order.
					// ToList replaces the list object, so code still holding the old list no
					// longer sees this one.
					RenameConfigs = RenameConfigs.OrderBy((RenameConfig x) => x.Name).ToList();
				}
				ApplicationData.SerializeXml(this, ConfigFilePath);
			}
			catch (Exception ex)
            {
				// The error is only shown and not thrown again, so a caller cannot tell that the
				// save failed.
				MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Error);
			}
		}

        public List<string> GetConfigNames()
        {
            List<string> names = new List<string>();
            if(RenameConfigs != null)
            {
                foreach(RenameConfig config in RenameConfigs)
                {
                    // Null entries and blank names are skipped, so positions in the result need
                    // not match positions in RenameConfigs.
                    if(config != null && string.IsNullOrWhiteSpace(config.Name) == false)
                    {
                        names.Add(config.Name);
                    }
                }
            }
            return names;
        }

        internal void UpdateRenameCofig(RenameConfig renameConfigSelected)
        {
            if (RenameConfigs == null)
            {
                RenameConfigs = new List<RenameConfig>();
                // With no list yet, the scheme is added without a GUID check, since there is
                // nothing to match.
                RenameConfigs.Add(renameConfigSelected);
                return;
            }
            bool found = false;
            foreach(RenameConfig temp in RenameConfigs)
            {
                if(temp.ConfigGuid == renameConfigSelected.ConfigGuid)
                {
                    found = true;
                    temp.Name = renameConfigSelected.Name;
                    // The parts list is assigned by reference, so afterwards both scheme objects
                    // share one list and an edit to either shows in both.
                    temp.RenameParts = renameConfigSelected.RenameParts;
                    break;
                }
            }
            if (found == false)
            {
                // An unknown GUID is appended, even if a scheme with the same name already exists.
                this.Add(renameConfigSelected);
            }
        }

        internal void RemoveItemFromConfig(RenameConfig renameConfigSelected)
        {
            if(RenameConfigs != null && RenameConfigs.Count > 0)
            {
                RenameConfigs = RenameConfigs.Where(config => config.ConfigGuid != renameConfigSelected.ConfigGuid).ToList();
            }
            // Clears the current pointer so that it never names a scheme that has been removed.
            if(CurrentConfigGuid == renameConfigSelected.ConfigGuid)
            {
                CurrentConfigGuid = string.Empty;
            }
        }

        /// <summary>
        /// Updates both name and parts, while the List overload below copies only RenameParts and
        /// leaves the name unchanged.
        /// </summary>
        internal static void UpdateConfigInList(RenameConfig renameConfigSelected, ref BindingList<RenameConfig> renameConfigs)
        {
            if(renameConfigSelected != null && renameConfigs != null)
            {
                foreach(RenameConfig config in renameConfigs)
                {
                    if(config.ConfigGuid == renameConfigSelected.ConfigGuid)
                    {
                        config.Name = renameConfigSelected.Name;
                        config.RenameParts = renameConfigSelected.RenameParts;
                        break;
                    }
                }
            }
        }

        internal static void UpdateConfigInList(RenameConfig renameConfigSelected, ref List<RenameConfig> renameConfigs)
        {
            if (renameConfigSelected != null && renameConfigs != null)
            {
                foreach (RenameConfig config in renameConfigs)
                {
                    if (config.ConfigGuid == renameConfigSelected.ConfigGuid)
                    {
                        config.RenameParts = renameConfigSelected.RenameParts;
                        break;
                    }
                }
            }
        }

        internal void Add(RenameConfig newConfig)
        {
            if(RenameConfigs == null)
            {
                RenameConfigs = new List<RenameConfig>();
            }
            RenameConfigs.Add(newConfig);
        }
    }

    public class RenameConfig
    {
        public List<ParameterInfoRename> RenameParts;
        /// <summary>
        /// A read-only alias of Name with no setter of its own.
        /// </summary>
        public string ConfigName => Name;
        public string Name = string.Empty;
        public string ConfigGuid = string.Empty;
        public RenameConfig()
        {
            // Every new instance gets a fresh GUID, so two schemes created with the same name stay
            // distinct for update and removal.
            ConfigGuid = System.Guid.NewGuid().ToString();
        }
        public RenameConfig(string name)
        {
            ConfigGuid = System.Guid.NewGuid().ToString();
            Name = name;
        }
    }
}

/*
 * Keeps an in-memory list of the configurations read from one folder. The constructor makes sure
 * the folder exists, reads the default configuration's name from it and loads the list. The
 * lookups then work on that list until ReLoad reads the folder again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    /// <summary>
    /// The dimensioning configurations of assembly views in the dimensioning configurations
    /// folder, one "&lt;name&gt;.xml" file each.
    /// </summary>
    public class AssemblyWorkshopConfigRepository
    {
        private readonly string _path;
        /// <summary>
        /// ReLoad replaces this list as a whole and never edits it in place, so an enumeration of
        /// Configurations already running keeps the old list.
        /// </summary>
        private List<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> _configurations =
            new List<DeserializedObjectFromFile<SmartAssembliesSettingsVM>>();

        public AssemblyWorkshopConfigRepository(string path)
        {
            _path = path;
            // A folder that can't be created is ignored here; ReLoad then finds no folder and the
            // list stays empty.
            try
            {
                Directory.CreateDirectory(path);
            }
            catch
            {
            }

            DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(path);
            ReLoad();
        }

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> Configurations => _configurations;

        public static AssemblyWorkshopConfigRepository GetRepository()
        {
            return new AssemblyWorkshopConfigRepository(GLOBAL_PARAMETERS.GetDimensioningConfigPath());
        }

        /// <summary>
        /// Reads the folder again (files that can't be read are left out), sorted by name.
        /// </summary>
        public void ReLoad()
        {
            var configurations = new List<DeserializedObjectFromFile<SmartAssembliesSettingsVM>>();
            if (Directory.Exists(_path))
            {
                // Files are ordered by full path, which within one folder orders them by file
                // name.
                foreach (var file in Directory.GetFiles(_path, "*.xml").OrderBy(x => x))
                {
                    // The file that holds the default configuration's name is skipped, and so is
                    // any file that doesn't deserialize as SmartAssembliesSettingsVM. Each entry
                    // keeps only the file name, without the folder.
                    if (Path.GetFileName(file) != DefaultConfigurationNameProvider.FileName
                        && ApplicationData.DeserializeXmlFromPath(typeof(SmartAssembliesSettingsVM), file) is SmartAssembliesSettingsVM config)
                    {
                        configurations.Add(new DeserializedObjectFromFile<SmartAssembliesSettingsVM>(config, Path.GetFileName(file)));
                    }
                }
            }

            _configurations = configurations;
        }

        public List<SmartAssembliesSettingsVM> GetConfigBaseInfo()
        {
            return _configurations.Select(x => x.Item).ToList();
        }

        /// <summary>
        /// The configuration named as the default, else the first one; null when there is none.
        /// </summary>
        public DeserializedObjectFromFile<SmartAssembliesSettingsVM> GetDefaultConfig()
        {
            // Matches on the configuration name stored in the file, not the file name. When two
            // configurations share a name, the first in file order wins.
            return _configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo?.ConfigurationName)
                   ?? _configurations.FirstOrDefault();
        }

        public SmartAssembliesSettingsVM GetConfiguration(string name)
        {
            return _configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
        }
    }
}

/*
 * Keeps an in-memory list of configuration objects read from the XML files of one directory and
 * answers lookups from it. The constructor creates the directory, reads the default configuration
 * name through DefaultConfigurationNameProvider, and then calls ReLoad, which fills the cached
 * list. Every lookup reads that cached list, so files changed on disk are seen only after another
 * ReLoad. Most lookups call AddMissingConfigItems on what they return. Exceptions are swallowed
 * and give null, an empty or partial list, or a new AdvancedConfigVM.
 */
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Element = Autodesk.Revit.DB.Element;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Repository over one configuration directory; its default name comes from the provider, and
    /// its configurations come from the last ReLoad.
    /// </summary>
    public class AdvancedConfigRepository : IConfigurationFilesRepositorySimple<AdvancedConfigVM>
    {
        public EltaTo.Repository.Configuration.DefaultConfigurationNameProvider DefaultConfigInfo
        {
            get
            {
                return _defaultConfigInfo;
            }

            set
            {
                _defaultConfigInfo = value;
            }
        }

        public IEnumerable<DeserializedObjectFromFile<AdvancedConfigVM>> Configurations
        {
            get
            {
                return _configurations;
            }
        }

        private string _path;
        private IEnumerable<DeserializedObjectFromFile<AdvancedConfigVM>> _configurations;

        private EltaTo.Repository.Configuration.DefaultConfigurationNameProvider _defaultConfigInfo;
        /// <summary>
        /// If any step throws, the remaining steps are skipped and the exception is discarded, so
        /// the constructor never throws.
        /// </summary>
        public AdvancedConfigRepository(string path)
        {
            try
            {
                _path = path;
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
            }
        }

        /// <summary>
        /// ReLoad excludes this file name, so the file holding the default name is not read as a
        /// configuration.
        /// </summary>
        private string _excludeFile = "_Default_Configuration.xml";

        public string GetFullPath(string fileName)
        {
            return Path.Combine(_path, fileName);
        }

        public void ReLoad()
        {
            // Each call builds a new provider and replaces the whole cached sequence.
            var allProvider = new SerializedTypeProvider(_path);
            allProvider.ExcludeNames = new List<string>() { _excludeFile };
            _configurations = allProvider.GetObjectsAndFileInfoFromPath<AdvancedConfigVM>(true);
        }

        public DeserializedObjectFromFile<AdvancedConfigVM> GetDefaultConfig()
        {
            try
            {
                // Matches by name against the name read from the default file. If a null item
                // makes the lambda throw, the catch falls through to the fallback below.
                var x1 = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (x1 != null && x1.Item != null)
                {
                    x1.Item.AddMissingConfigItems();
                    return x1;
                }
            }
            catch
            {
            }

            // Fallback when no default match is found: the first configuration whose name is not
            // "-1".
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Tries an explicit name first, then the name from the default file, then the first loaded
        /// configuration. For example, if "A" is requested and missing but the default file names
        /// "B", then B is returned. If nothing is loaded, or anything throws, it returns a new,
        /// empty AdvancedConfigVM.
        /// </summary>
        public AdvancedConfigVM GetDefaultConfiggg(string defaultConfigName = null)
        {
            try
            {
                // If the cache is empty, it re-reads the directory once before searching.
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }

                var allFromDisk = GetConfigBaseInfo();
                if (!allFromDisk.IsNullOrEmptyIList())
                {
                    AdvancedConfigVM defaultConfig = null;

                    if (!string.IsNullOrWhiteSpace(defaultConfigName))
                    {
                        defaultConfig = allFromDisk.Find(x => x.ConfigurationName == defaultConfigName);
                    }

                    if (defaultConfig == null)
                    {//the name in file with name:"_Default_Configuration.xml"
                        defaultConfig = allFromDisk.Find(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    }

                    if (defaultConfig != null)
                    {
                        defaultConfig.AddMissingConfigItems();
                        return defaultConfig;
                    }

                    // The list was checked to be non-empty above, so First finds an element here.
                    defaultConfig = GetConfigBaseInfo().First();
                    if (defaultConfig != null)
                    {
                        defaultConfig.AddMissingConfigItems();
                        return defaultConfig;
                    }
                }
            }
            catch
            {
            }

            return new AdvancedConfigVM();
        }

        /// <summary>
        /// Builds a new list of every non-null item and adds missing config items to each one. If
        /// an exception occurs partway, the items gathered so far are returned.
        /// </summary>
        public List<AdvancedConfigVM> GetConfigBaseInfo()
        {
            List<AdvancedConfigVM> configurations = new List<AdvancedConfigVM>();
            try
            {
                foreach (var item in Configurations)
                {
                    if (item != null && item.Item != null)
                    {
                        item.Item.AddMissingConfigItems();
                        configurations.Add(item.Item);
                    }
                }
            }
            catch
            {
            }

            return configurations;
        }

        /// <summary>
        /// Skips the "-- Select Configuration --" placeholder entry. Unlike GetConfigBaseInfo, it
        /// does not call AddMissingConfigItems.
        /// </summary>
        public List<AdvancedConfigVM> GetConfigBaseInfoWithoutDefault()
        {
            List<AdvancedConfigVM> configurations = new List<AdvancedConfigVM>();
            try
            {
                foreach (var item in Configurations)
                {
                    if (item != null && item.Item != null && item.Item.ConfigurationName != "-- Select Configuration --")
                    {
                        configurations.Add(item.Item);
                    }
                }
            }
            catch
            {
            }

            return configurations;
        }

        /// <summary>
        /// Gets the configuration with the given name; returns null if there is none.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="cncType"></param>
        /// <param name="material"></param>
        /// <returns></returns>
        public AdvancedConfigVM GetConfiguration(string name, ElementExtentions.StorageClasses.CNC.DataClasses.CncType cncType, Autodesk.Revit.DB.Structure.StructuralMaterialType material)
        {
            AdvancedConfigVM retVal = null;
            try
            {
                // If several configurations share the name, the first loaded one wins.
                retVal = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;

                retVal?.AddMissingConfigItems();
            }
            catch
            {
            }

            return retVal;
        }

        public AdvancedConfigVM GetConfiguration(Frame.Layers.HostObjectLayerConfigVM layerConfigVM, ElementExtentions.StorageClasses.CNC.DataClasses.CncType cncType, Autodesk.Revit.DB.Structure.StructuralMaterialType material)
        {
            AdvancedConfigVM retVal = null;
            try
            {
                try
                {
                    // A GUID takes precedence over the stored name. The resolved name is written
                    // back into layerConfigVM, so the caller's object changes. If no configuration
                    // has the GUID, First throws, the inner catch discards the exception, and the
                    // old name is kept.
                    if (!string.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
                    {
                        layerConfigVM.ConfigurationName = Configurations.First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
                    }
                }
                catch
                {
                }

                return GetConfiguration(layerConfigVM.ConfigurationName, cncType, material);
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Each call builds a fresh repository and so reads the directory from disk again.
        /// </summary>
        public static AdvancedConfigVM GetDefaultConfigStatic(string configurationsDirectory, string defaultConfigName = null)
        {
            AdvancedConfigRepository repository = new AdvancedConfigRepository(AdvancedConfigVM.GetPath(configurationsDirectory));
            return repository.GetDefaultConfiggg(defaultConfigName);
        }
    }
}

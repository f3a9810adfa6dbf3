/*
 * Loads and serves CNC nailing configurations that are stored as files in one folder. The
 * constructor creates the folder, reads the record of the default configuration name, and calls
 * ReLoad. ReLoad deserializes every file except the one named by _excludeFile into the cached
 * Configurations. The instance getters read that cache, call AddMissingConfigItems on what they
 * hand out, and swallow exceptions, returning a fallback, null or an empty configuration instead.
 * The static helpers build a fresh repository from CncNailingConfigurationVM.GetPath for each
 * one-off lookup, so every call re-reads the folder.
 */
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class CncNailingSettingsConfigurationRepository : IConfigurationFilesRepositorySimple<CncNailingConfigurationVM>
    {
        private string _path;
        private IEnumerable<DeserializedObjectFromFile<CncNailingConfigurationVM>> _configurations;
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        public DefaultConfigurationNameProvider DefaultConfigInfo { get => _defaultConfigInfo; set => _defaultConfigInfo = value; }
        public IEnumerable<DeserializedObjectFromFile<CncNailingConfigurationVM>> Configurations => _configurations;

        /// <summary>
        /// This file name is passed to the provider in ReLoad as a name to skip.
        /// </summary>
        string _excludeFile = "_Default_Configuration.xml";
        public CncNailingSettingsConfigurationRepository(string path)
        {
            // If any step throws, the catch leaves the fields only partly set.
            try
            {
                _path = path;

                Directory.CreateDirectory(_path);

                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

                ReLoad();
            }
            catch { }
        }

        #region STATIC GETTERS

        #region FOR INTERFACE ---------

        public static CncNailingSettingsConfigurationRepository GetConfigurationsRepository()
        {
            return new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
        }

        #endregion ---------

        #endregion STATIC GETTERS

        #region INTERFACE METHODS

        public string GetFullPath(string fileName)
        {
            return Path.Combine(_path, fileName);
        }

        /// <summary>
        /// ReLoad replaces the whole cache, so call it after configuration files change on disk.
        /// </summary>
        public void ReLoad()
        {
            SerializedTypeProvider provider = new SerializedTypeProvider(_path);
            provider.ExcludeNames = new List<string>() { _excludeFile };
            _configurations = provider.GetObjectsAndFileInfoFromPath<CncNailingConfigurationVM>(false);
        }

        #endregion INTERFACE METHODS

        #region OBJECT VM METHODS and GETTERS

        /// <summary>
        /// Looks up the configuration whose name matches the stored default name. Failing that, it
        /// returns the first loaded configuration with a non-null Item whose name is not "-1".
        /// </summary>
        public DeserializedObjectFromFile<CncNailingConfigurationVM> GetDefaultConfig()
        {
            try
            {
                // A configuration whose Item is null (its file could not be read) is passed over.
                var config = Configurations.FirstOrDefault(x => x.Item?.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (config != null && config.Item != null)
                {
                    config.Item.AddMissingConfigItems();
                    return config;
                }
            }
            catch { }
            return Configurations.FirstOrDefault(x => x.Item != null && x.Item.ConfigurationName != "-1");
        }

        /// <summary>
        /// Reloads when the cache is empty, then tries the default name and otherwise the first
        /// configuration. With no configurations, First throws, the catch takes it, and a new empty
        /// configuration is returned, so the result is never null.
        /// </summary>
        public CncNailingConfigurationVM GetDefaultConfiggg()
        {
            try
            {
                if (_configurations.Count() == 0)
                {
                    ReLoad();
                }
                var config = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                if (config != null)
                {
                    config.AddMissingConfigItems();
                    return config;
                }
                config = GetConfigBaseInfo().First();
                if (config != null)
                {
                    config.AddMissingConfigItems();
                    return config;
                }
            }
            catch { }
            return new CncNailingConfigurationVM();
        }

        /// <summary>
        /// Entries that are null or whose Item is null are skipped. Each returned configuration has
        /// AddMissingConfigItems applied to it.
        /// </summary>
        public List<CncNailingConfigurationVM> GetConfigBaseInfo(bool addToCount = false)
        {
            List<CncNailingConfigurationVM> configs = new List<CncNailingConfigurationVM>();
            try
            {
                foreach (DeserializedObjectFromFile<CncNailingConfigurationVM> item in Configurations)
                {
                    if (item != null && item.Item != null)
                    {
                        item.Item.AddMissingConfigItems();
                        configs.Add(item.Item);
                    }
                }
            }
            catch { }
            return configs;
        }

        /// <summary>
        /// Leaves out the "-- Select Configuration --" placeholder. Unlike GetConfigBaseInfo, it
        /// does not call AddMissingConfigItems.
        /// </summary>
        public List<CncNailingConfigurationVM> GetConfigBaseInfoWithoutDefault(bool addToCount = false)
        {
            List<CncNailingConfigurationVM> configs = new List<CncNailingConfigurationVM>();
            try
            {
                foreach (DeserializedObjectFromFile<CncNailingConfigurationVM> item in Configurations)
                {
                    if (item != null && item.Item != null)
                    {
                        if (item.Item.ConfigurationName != "-- Select Configuration --")
                            configs.Add(item.Item);
                    }
                }
            }
            catch { }
            return configs;
        }

        /// <summary>
        /// The name match is exact and case-sensitive. The method returns null when nothing matches
        /// or the lookup throws.
        /// </summary>
        public CncNailingConfigurationVM GetConfiguration(string name)
        {
            CncNailingConfigurationVM c = null;
            try
            {
                c = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
                if (c != null)
                {
                    c.AddMissingConfigItems();
                }
            }
            catch { }

            return c;
        }

        /// <summary>
        /// When a GUID is set, the name found for that GUID is written back into
        /// layerConfigVM.ConfigurationName before the lookup by name. If no configuration has that
        /// GUID, First throws and the inner catch keeps the existing name.
        /// </summary>
        public CncNailingConfigurationVM GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
        {
            CncNailingConfigurationVM c = null;
            try
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
                    {
                        layerConfigVM.ConfigurationName = Configurations.First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID)?.Item.ConfigurationName;
                    }
                }
                catch { }
                return GetConfiguration(layerConfigVM.ConfigurationName);
            }
            catch { }

            return c;
        }

        public static CncNailingConfigurationVM GetDefaultConfigStatic()
        {
            CncNailingSettingsConfigurationRepository repo = new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
            return repo.GetDefaultConfiggg();
        }

        public static CncNailingConfigurationVM GetConfigByName(string configurationName)
        {
            CncNailingSettingsConfigurationRepository repo = new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
            return repo.GetConfiguration(configurationName);
        }

        /// <summary>
        /// Returns null, without creating the folder, when the path is blank or the folder is
        /// missing. Otherwise it sets currentConfig through the ref parameter and returns every
        /// loaded entry.
        /// </summary>
        public static List<DeserializedObjectFromFile<CncNailingConfigurationVM>> GetSavedConfigs(ref CncNailingConfigurationVM currentConfig)
        {
            try
            {
                string path = CncNailingConfigurationVM.GetPath();
                if (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path))
                {
                    CncNailingSettingsConfigurationRepository repo = new CncNailingSettingsConfigurationRepository(path);
                    currentConfig = repo.GetCurrentConfig();
                    if (currentConfig != null)
                    {
                        currentConfig.AddMissingConfigItems();
                    }
                    return repo.Configurations.ToList();
                }
            }
            catch { }

            return null;
        }

        public static CncNailingConfigurationVM GetSavedConfigCurrent()
        {
            CncNailingSettingsConfigurationRepository repo = new CncNailingSettingsConfigurationRepository(CncNailingConfigurationVM.GetPath());
            return repo.GetCurrentConfig();
        }

        /// <summary>
        /// Only an exact match on the default name counts. Unlike GetDefaultConfig, there is no
        /// fallback, so the result is null when the default is not found.
        /// </summary>
        public CncNailingConfigurationVM GetCurrentConfig()
        {
            CncNailingConfigurationVM result = null;
            try
            {
                if (_configurations.Count() > 0)
                {
                    result = GetConfigBaseInfo().FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);
                    if (result != null)
                    {
                        result.AddMissingConfigItems();
                    }
                }
            }
            catch { }
            return result;
        }

        #endregion OBJECT VM METHODS and GETTERS
    }
}

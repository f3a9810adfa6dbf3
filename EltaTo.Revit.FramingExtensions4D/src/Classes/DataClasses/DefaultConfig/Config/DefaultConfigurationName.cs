/*
 * Keeps the name of the default frame configuration in an XML file and resolves that name to a
 * configuration object. The file is in the configurations repository folder when
 * FrameConfigurationInfo.USE_LIBRARY is set, and otherwise in a "configs" folder under the
 * application data tool folder. Persist and GetConfig build the same path, so what one writes the
 * other reads. GetCurrentConfig reads the stored name and falls back step by step until it has a
 * configuration, so each of its return paths gives a non-null result.
 */
using System;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Utilities.AppDomainUtils;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class DefaultConfigurationName
    {
        private string _configurationName = "";
        /// <summary>
        /// Static, so every instance shares this file name, and changing it redirects both reading
        /// and writing.
        /// </summary>
        private static string _fileName = "DefaultConfig.xml";
        public static string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }
        /// <summary>
        /// Serializes this object, including its ConfigurationName property, only when the
        /// configurationName argument is blank; a non-blank argument writes nothing. Any failure is
        /// swallowed.
        /// </summary>
        public void Persist(Autodesk.Revit.DB.Document doc, string configurationName = "")
        {
            try
            {
                if (String.IsNullOrWhiteSpace(configurationName))
                {
                    string fileName;
                    if (FrameConfigurationInfo.USE_LIBRARY)
                        fileName = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), FileName);
                    else
                        fileName = Path.Combine(ApplicationData.GetFolderNameInFolder("configs", ApplicationData.GetApplicationDataAndToolFolder(), default(ApplicationData.FileExistsAction)), FileName);
                    ApplicationData.SerializeXmlWithPath(this, fileName);
                }
            }
            catch { }
        }
        public static DefaultConfigurationName GetConfig()
        {
            try
            {
                string fileName;
                if (FrameConfigurationInfo.USE_LIBRARY)
                    fileName = Path.Combine(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true), FileName);
                else
                    fileName = Path.Combine(ApplicationData.GetFolderNameInFolder("configs", ApplicationData.GetApplicationDataAndToolFolder(), default(ApplicationData.FileExistsAction)), FileName);
                // A missing file, unreadable content or a result of another type all end in the
                // empty default below, so callers never receive null.
                var config = ApplicationData.DeserializeXmlFromPath(typeof(DefaultConfigurationName), fileName, false) as DefaultConfigurationName;
                if (config != null)
                {
                    return config;
                }
            }
            catch { }
            return new DefaultConfigurationName();
        }

        /// <summary>
        /// Lookup order: a blank stored name goes straight to the fallback. Otherwise the name is
        /// looked up in the cached repository, then through GetConfigurationByName, and only then
        /// falls back. For example, a stored name found in neither place gives the first cached
        /// configuration, or a new FrameConfigurationInfo when the cache is null or empty.
        /// </summary>
        public static DefaultFrameInfo GetCurrentConfig()
        {
            var config = DefaultConfigurationName.GetConfig();
            bool isNameEmpty = String.IsNullOrWhiteSpace(config.ConfigurationName);
            var cachedRepo = WallPlusConfigRepository.GetCachedConfigurationsRepository(false);
            if (isNameEmpty)
            {
                return GetFrameConfiguration(cachedRepo);
            }
            var configFromFile = cachedRepo?.GetConfiguration(config.ConfigurationName);
            if (configFromFile != null) return configFromFile;
            var foundByName = WallPlusConfigRepository.GetConfigurationByName(config.ConfigurationName);
            if (foundByName != null) return foundByName;
            return GetFrameConfiguration(cachedRepo);
        }

        /// <summary>
        /// Takes the first entry's Item. If the repository or its list is null or empty, or that
        /// Item is null, a new FrameConfigurationInfo is returned instead.
        /// </summary>
        private static FrameConfigurationInfo GetFrameConfiguration
            (WallPlusConfigRepository cachedRepo)
        {
            FrameConfigurationInfo frameConfigurationInfo = null;
            if (cachedRepo?.Configurations != null && cachedRepo.Configurations.Any())
            {
                frameConfigurationInfo = cachedRepo.Configurations.FirstOrDefault().Item;
            }
            if (frameConfigurationInfo == null)
                frameConfigurationInfo = new FrameConfigurationInfo();
            return frameConfigurationInfo;
        }
    }
}

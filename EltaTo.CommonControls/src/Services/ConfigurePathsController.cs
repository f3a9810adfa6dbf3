/*
 * Locates, loads, saves and migrates the XML file that stores path configuration as ConfigPaths. A
 * fluent builder, Create followed by Set calls, fixes the file location before any load or save.
 * GetConfigFullPath resolves that location each time it is needed, so Set calls must come before
 * ConstructRepository, GetSettings or SaveSettings. GetSettings reads the current file, falls back
 * to legacy files through DeserializeLegacyPathSettings, and can save the migrated copy or build
 * defaults, creating the active directory. ConstructRepository wraps the same location in an
 * XmlFileRepository, which CorrectActivePathIfNeeded uses to open a dialog when the stored path is
 * not valid.
 */
using System;
using System.Collections.Generic;
using EltaTo.Common.DTO;
using EltaTo.CommonControls.Services.ItemBrowser;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.Model;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using EltaTo.Repository.Data.Factory;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;

namespace EltaTo.CommonControls.Services
{
    /// <summary>
    /// Controller for the configuration paths: builds the XML file repository,
    /// loads and saves the settings and migrates files written by previous versions.
    /// </summary>
    public class ConfigurePathsController
    {
        private string _initialPersonalPath;
        private string _initialCompanyPath;
        private string _fileName;
        private string _directoryPath;
        private string _fullPath;
        /// <summary>
        /// Prefixes put in place of the current version prefix to build older file names; the
        /// single empty entry strips the prefix entirely.
        /// </summary>
        private List<string> _previousVersionPrefixes = new List<string>{ "" };
        /// <summary>
        /// Embedded in the default file name by the constructor, so changing it moves where current
        /// settings are read and written.
        /// </summary>
        private string _configurePathsFileNameVersionPrefix = "V2";
        /// <summary>
        /// When false, GetSettings neither saves migrated legacy settings nor builds defaults, so
        /// it can return null.
        /// </summary>
        private bool _initDefault = true;
        
        
        /// <summary>
        /// Private so instances come only from Create; the default name is PathConfigurationV2.xml
        /// and the personal path defaults to the application data tool folder.
        /// </summary>
        private ConfigurePathsController()
        {
            _fileName = "PathConfiguration" + _configurePathsFileNameVersionPrefix + ".xml";
            _initialPersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
        }
        
        public static ConfigurePathsController Create()
        {
            return new ConfigurePathsController();
        }

        public ConfigurePathsController SetInitialPersonalPath(string initialPersonalPath)
        {
            _initialPersonalPath = initialPersonalPath;
            return this;
        }
        
        public ConfigurePathsController SetInitialCompanyPath(string initialCompanyPath)
        {
            _initialCompanyPath = initialCompanyPath;
            return this;
        }
        
        /// <summary>
        /// Replaces the whole name, prefix included; if the new name lacks V2, the prefix swap in
        /// DeserializeLegacyPathSettings leaves it unchanged and rereads the same file.
        /// </summary>
        public ConfigurePathsController SetFileName(string fileName)
        {
            _fileName = fileName;
            return this;
        }
        public ConfigurePathsController SetDirectoryPath(string path)
        {
            _directoryPath = path;
            return this;
        }
        /// <summary>
        /// A non-blank full path overrides both the directory path and the file name in
        /// GetConfigFullPath.
        /// </summary>
        public ConfigurePathsController SetFullPath(string path)
        {
            _fullPath = path;
            return this;
        }
        public ConfigurePathsController SetInitIfEmpty(bool init)
        {
            _initDefault = init;
            return this;
        }
        
        public string GetVersionPrefix()
        {
            return _configurePathsFileNameVersionPrefix;
        }

        /// <summary>
        /// Both initial paths and allowEmpty go to DefaultPathSettingsFactory, and
        /// DeserializeLegacyPathSettings is registered as the legacy reader for the same file
        /// location.
        /// </summary>
        public IRepository<ConfigPaths> ConstructRepository(bool allowEmpty = false)
        {
            var fullPath = GetConfigFullPath();
            var defaultSettings = new DefaultPathSettingsFactory(_initialPersonalPath, allowEmpty, _initialCompanyPath);
            var repository = XmlFileRepository<ConfigPaths>.Create(fullPath).SetDefaultProvider(defaultSettings)
                .SetLegacyDeserializeFunc(DeserializeLegacyPathSettings);
            return repository;
        }

        public ConfigPaths GetSettings()
        {
            var fullPath = GetConfigFullPath();
            
            // A null result, whether the file is absent or not readable as ConfigPaths, sends the
            // lookup on to the legacy files.
            var settings = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigPaths), fullPath, false) as ConfigPaths;
            
            if (settings == null)
            {
                settings = DeserializeLegacyPathSettings(fullPath);
                //If this returns null, it means no previous version exists codebase
                if(_initDefault && settings != null)
                {
                    // Writing the migrated settings to the current-version file means the next
                    // call reads them directly instead of migrating again.
                    SaveSettings(settings);
                    var setActivePath = settings.GetPath();
                    if(!InputOutputUtilities.DirectoryExists(setActivePath))
                    {
                        InputOutputUtilities.CreateDirectory(setActivePath);
                    }
                }
            }
            
            //If still null, create a default configuration
            if (settings == null && _initDefault)
            {
                // Defaults here use only the personal path, not the company path, and unlike
                // migrated settings they are not saved to disk.
                settings = DefaultPathSettingsFactory.Create(_initialPersonalPath);
                var setActivePath = settings.GetPath();
                if (!InputOutputUtilities.DirectoryExists(setActivePath))
                {
                    InputOutputUtilities.CreateDirectory(setActivePath);
                }
            }
            
            return settings;
        }
        /// <summary>
        /// Resolves a folder for QR images without using the controller's state: missing config or
        /// an Auto path means a folder named defaultQrImagesFolderName beside the saved document,
        /// or under application data when the document has never been saved; any other type uses
        /// the stored PathText. Example: a document saved as Projects\A.rvt with folder name QR
        /// gives Projects\QR.
        /// </summary>
        public static string GetGetActiveLocationFromCustomUserSettingsFile(string repositoryFullPath, string defaultQrImagesFolderName, Autodesk.Revit.DB.Document doc)
        {
            var pathConfig = XmlFileRepository<ConfigPaths>.Create(repositoryFullPath).Load();
            var configurePath = pathConfig?.GetConfigPath();
            string destinationQRImages; 
            // Short-circuit evaluation means configurePath is only read when pathConfig is not
            // null.
            if (pathConfig == null || configurePath.Type == PathType.Auto)
            {
                if (string.IsNullOrEmpty(doc.PathName))
                {
                    var defaultUserProjectsFolder = System.IO.Path.Combine(AppDomainUtils.ApplicationData.GetApplicationData(), defaultQrImagesFolderName);
                    if (!System.IO.Directory.Exists(defaultUserProjectsFolder))
                    {
                        System.IO.Directory.CreateDirectory(defaultUserProjectsFolder);
                    }
                    destinationQRImages = defaultUserProjectsFolder;
                }
                else
                {
                    destinationQRImages = System.IO.Path.GetDirectoryName(doc.PathName);
                    destinationQRImages = System.IO.Path.Combine(destinationQRImages, defaultQrImagesFolderName);
                }
            }
            else
            {
                destinationQRImages = configurePath.PathText;
            }

            // If creating the chosen folder throws, for example because the stored path is not
            // reachable, the result falls back to the application data folder named
            // defaultQrImagesFolderName.
            if (!System.IO.Directory.Exists(destinationQRImages))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(destinationQRImages);
                }
                catch
                {
                    var defaultUserProjectsFolder = System.IO.Path.Combine(AppDomainUtils.ApplicationData.GetApplicationData(), defaultQrImagesFolderName);
                    if (!System.IO.Directory.Exists(defaultUserProjectsFolder))
                    {
                        System.IO.Directory.CreateDirectory(defaultUserProjectsFolder);
                    }
                    destinationQRImages = defaultUserProjectsFolder;
                }
            }

            return destinationQRImages;
        }
        
        public void CorrectActivePathIfNeeded(IBrowseForItem itemBrowser = null)
        {
            var repository = ConstructRepository();
            var currentConfig = repository.Load();
            // The dialog opens only when the loaded active path is not a valid path, and it
            // receives this same repository so its edits go to the same file.
            if (!InputOutputUtilities.IsValidPath(currentConfig.GetPath()))
            {
                new ConfigurePathsShower().SetRepository(repository).SetItemBrowser(itemBrowser).ShowDialog();
            }
        }

        public void SaveSettings(ConfigPaths config)
        {
            var fullPath = GetConfigFullPath();
            var directoryPath = System.IO.Path.GetDirectoryName(fullPath);
            
            // The parent folder is created first so serialization has a directory to write into on
            // a first run.
            if (!InputOutputUtilities.DirectoryExists(directoryPath))
            {
                InputOutputUtilities.CreateDirectory(directoryPath);
            }
            
            AppDomainUtils.ApplicationData.SerializeXmlWithPath(config, fullPath);
        }
        
        public string GetActiveLocation()
        {
            // Falls back to the initial personal path when the settings, their config path or its
            // text are null or blank, as when _initDefault is false and no file exists.
            var result = GetSettings()?.GetConfigPath()?.PathText;
            if (string.IsNullOrWhiteSpace(result))
            {
                result = _initialPersonalPath;
            }

            return result;
        }
       
        /// <summary>
        /// Tries fixed older file names in the same folder first, then names derived by swapping
        /// the version prefix; the first that deserializes is returned, otherwise null.
        /// </summary>
        private ConfigPaths DeserializeLegacyPathSettings(string fullPath)
        {
            var directoryPath = System.IO.Path.GetDirectoryName(fullPath);
            var configPaths = TryToDeserializeKnownNameFiles(directoryPath);
            if (configPaths != null)
            {
                return configPaths;
            }
            
            var fileName = System.IO.Path.GetFileName(fullPath);
            
            foreach (var prefix in _previousVersionPrefixes)
            {
                // Example: with the default name, replacing V2 with the empty prefix turns
                // PathConfigurationV2.xml into PathConfiguration.xml in the same directory.
                var previousVersionFileName = fileName.Replace(_configurePathsFileNameVersionPrefix, prefix);
                var previousVersionFullPath = System.IO.Path.Combine(directoryPath, previousVersionFileName);
                var settings = DeserializeLegacyFileAndConvert(previousVersionFullPath);
                if(settings != null)
                {
                    return settings;
                }
            }
            
            return null;
        }

        /// <summary>
        /// This function will try to deserialize the file from a directory path. The idea is that we know exactly 
        /// the name of the files that would have been saved by the previous codebase. Therefore, we can check
        /// if these files exist in the directory path and deserialize them
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        private ConfigPaths TryToDeserializeKnownNameFiles(string directoryPath)
        {
            // Order matters: PathConfigurationNew.xml is tried before
            // ConfigurationsPathSettings.xml, and the first usable file wins.
            List<string> paths = new List<string>();
            paths.Add("PathConfigurationNew.xml");
            paths.Add("ConfigurationsPathSettings.xml");

            foreach (var fileName in paths)
            {
                var fullPath = System.IO.Path.Combine(directoryPath, fileName);
                if (InputOutputUtilities.FileExists(fullPath))
                {
                    var settings =
                        AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigPaths), fullPath, false) as
                            ConfigPaths;

                    if (settings == null)
                    {
                        //try to deserialize the legacy file and convert it
                        settings = DeserializeLegacyFileAndConvert(fullPath);
                    }

                    if (settings != null)
                    {
                        return settings;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the older ConfigurationPathConfig shape and converts it with
        /// ConvertToNewStructure; a file that does not deserialize as that type gives null.
        /// </summary>
        private ConfigPaths DeserializeLegacyFileAndConvert(string fullPath)
        {
            var pathsRln = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig), fullPath, false) as ConfigurationPathConfig;
            if (pathsRln != null)
            {
                return pathsRln?.ConvertToNewStructure();
            }

            return null;
        }

        /// <summary>
        /// Precedence: a non-blank _fullPath wins, otherwise _directoryPath combined with
        /// _fileName, otherwise _fileName placed by ApplicationData.GetFileName.
        /// </summary>
        private string GetConfigFullPath()
        {
            if (!string.IsNullOrWhiteSpace(_fullPath))
            {
                return _fullPath;
            }

            if (!string.IsNullOrEmpty(_directoryPath))
            {
                return System.IO.Path.Combine(_directoryPath, _fileName);
            }
            return  AppDomainUtils.ApplicationData.GetFileName(_fileName, false);
        }
        /// <summary>
        /// Creates the folder named by PathText only when it is set and missing; null config or
        /// path is skipped through the null-conditional chain, and any exception is caught and
        /// discarded, so callers get no failure signal.
        /// </summary>
        public static void CreateIfNotExists(ConfigPaths config)
        {
            try
            {
                var path = config?.GetConfigPath()?.PathText;
                if (!string.IsNullOrEmpty(path) && !System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }
            catch (Exception exception)
            {
            }
        }
    }
}

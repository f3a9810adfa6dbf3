/*
 * Works out where the framing tool keeps its configuration folders and lets the user choose that
 * location. GetPathToCommonToolFolderNotChanging gives a fixed per-user folder. That folder is the
 * initial personal path in the location dialog and the fallback when no framing location is
 * stored. GetFramingToolsMainToolFolder picks the folder actually in use, and the four
 * configuration subfolder getters build on it through GetPathToCommonToolFolder. The dialog's
 * repository directory is read from the app-domain configuration unless a caller passes one. After
 * a confirmed dialog, ConfigurePath writes a derived tool-settings folder back to that store.
 */
using System;
using System.IO;
using EltaTo.CommonControls.Services;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using EltaTo.Utilities;
using Environment = System.Environment;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The config window shower.
    /// </summary>
    public static class ConfigurationRepositoryPathUtils
    {
        /// <summary>
        /// Return true if has already some Config files, return false if it does not have some.
        /// </summary>
        /// <param name="configDirectoryPath">
        /// The config directory path.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool CreateDefaultConfigurationFilesLocationUserSettingsPathXml(string configDirectoryPath = null)
        {
            // Without an explicit directory, the repository directory is read from the app-domain
            // configuration under the user-specific-files key.
            configDirectoryPath = configDirectoryPath ?? AppDomainUtils.ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles", "");

            string initialFolder = GetPathToCommonToolFolderNotChanging();
            ConfigurePathsShower pathShower = new ConfigurePathsShower();
            // The provider uses the same directory and initial path as the dialog in
            // ConfigurePath, but no window is shown; the stored entries are only loaded.
            var repositoryDockSettingsProvider = pathShower
                .SetRepositoryDirectory(configDirectoryPath)
                .SetInitialPersonalPath(initialFolder)
                .CreateDockSettingsProvider();
            // Any stored configuration location gives true; none gives false.
            return repositoryDockSettingsProvider.Load().Configs.Count > 0;
        }

        public static bool ConfigurePath(string formTitle, string formSubtitle = null, string configDirectoryPath = null)
        {
            configDirectoryPath = configDirectoryPath ?? AppDomainUtils.ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles", "");

            string initialFolder = GetPathToCommonToolFolderNotChanging();
            ConfigurePathsShower pathShower = new ConfigurePathsShower();
            var configured = pathShower
                .SetTitle(formTitle)
                .SetMainOuterGroupBoxHeader(formSubtitle ?? Ac.Mui.Localization.GetString("labelSelectWhereToStoreFramingConfigFiles"))
                .SetRepositoryDirectory(configDirectoryPath)
                .SetInitialPersonalPath(initialFolder)
                .ShowDialog();
            if (configured)
            {
                // A new controller on the same directory reads back the location the dialog made
                // active.
                string storinageFolder = ConfigurePathsController.Create().SetDirectoryPath(configDirectoryPath).GetActiveLocation();
                if (InputOutputUtilities.DirectoryExists(storinageFolder))
                {
                    // For example, the active location D:\Shared gives D:\Shared\Tool Settings;
                    // that folder is not created here.
                    string storingFolderToolSettings =
                        Path.Combine(storinageFolder, "Tool Settings");
                    AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles.Window", storingFolderToolSettings);
                }
            }
            return configured;
        }

        #region Public Static Methods
        /// <summary>
        /// Returns the fixed per-user folder, which does not depend on any stored choice. In truss
        /// mode it is the application-data tool folder; otherwise it is a common-settings subfolder
        /// of the tool folder under roaming application data. The folder is created when missing.
        /// </summary>
        public static string GetPathToCommonToolFolderNotChanging()
        {
            string config_folder;
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                config_folder = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
            }
            else
            {
                string toolFolder = AppDomainUtils.ApplicationData.GetFolderNameInFolder(AppDomainUtils.ApplicationData.GetToolNameFolderName(), Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                config_folder = AppDomainUtils.ApplicationData.GetFolderNameInFolder(GLOBAL_STATE.CommonSettingFolderName, toolFolder);
            }
            if (!Directory.Exists(config_folder))
            {
                Directory.CreateDirectory(config_folder);
            }
            return config_folder;
        }
        public static string GetFramingToolsMainToolFolder()
        {
            string config_folder;
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                config_folder = GetPathToCommonToolFolderNotChanging();
                if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    // Path.Combine with an empty second part returns the first part unchanged, so
                    // a missing sub-product key adds no folder.
                    config_folder = Path.Combine(config_folder, AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51CLT", ""));
                }
                return config_folder;
            }
            var framingToolFolder = FramingConfigurationPathConfigUtils.GetPathSettingsOld();
            config_folder = framingToolFolder.GetPath();
            // On first use the fixed folder is taken and persisted, so later calls read it back.
            if (config_folder is null)
            {
                config_folder = GetPathToCommonToolFolderNotChanging();
                FramingConfigurationPathConfigUtils.SetPath(framingToolFolder, config_folder);
            }
            if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                // For these variants the current path settings replace the old-settings value
                // before the sub-product folder is appended.
                config_folder = FramingConfigurationPathConfigUtils.GetPathSettings();
                config_folder = Path.Combine(config_folder, AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51CLT", ""));


            }
            return config_folder;
        }



        public static string GetPathToFramingConfigurations()
        {
            return Path.Combine(
                GetPathToFramingConfigurationsMainFolder(),
                GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        private static string GetPathToFramingConfigurationsMainFolder() => Path.Combine(GetPathToCommonToolFolder(), "Framing Configurations");
        #endregion

        public static string GetPathToShopDrawingConfigurationsMainFolder()
        {
            // The name repeats: for main folder C this gives C\Shop Drawing Configurations\Shop
            // Drawing Configurations\<CONF_PREFIX>, beside the dimensioning folder below.
            return Path.Combine(GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Shop Drawing Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
        }



        public static string GetPathToFrameDimensioningConfigurationsMainFolder()
        {
            return Path.Combine(GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Dimensioning Configurations", GLOBAL_PARAMETERS.CONF_PREFIX);
        }



        public static string GetOrCreatePathToSelectionFiltersConfigurations()
        {
            string filtersFolder = Path.Combine(GetPathToCommonToolFolder(),
                "Selection Filters Configurations");
            try
            {
                Directory.CreateDirectory(filtersFolder);
            }
            catch (Exception)
            {
                // Any failure yields an empty string, which callers must check for before
                // combining paths.
                filtersFolder = string.Empty;
            }

            return filtersFolder;
        }





        /// <summary>
        /// The subfolder getters go through here, so they follow the stored framing folder rather
        /// than the fixed one.
        /// </summary>
        public static string GetPathToCommonToolFolder()
        {
            return GetFramingToolsMainToolFolder();
        }

        public static void DeleteDefaultFramingConfigurationsFolder()
        {
            try
            {
                // The getter creates the fixed folder first, so Delete then finds it and removes
                // it recursively with everything under it; errors are swallowed.
                Directory.Delete(GetPathToCommonToolFolderNotChanging(), true);
            }
            catch
            {

            }
        }
    }
}

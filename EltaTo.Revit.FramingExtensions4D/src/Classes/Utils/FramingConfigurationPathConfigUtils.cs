using System;
using EltaTo.Common.DTO;
using EltaTo.CommonControls.Services;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Where the framing tools keep their configuration files: the location chosen in the
    /// configure-paths window, and the older settings file kept in the tool's own folder.
    /// </summary>
    public static class FramingConfigurationPathConfigUtils
    {
        /// <summary>
        /// The active location of the settings that the configure-paths window writes, in the folder
        /// for user specific files; the tool's common folder when none is chosen.
        /// </summary>
        public static string GetPathSettings()
        {
            return ConfigurePathsController.Create()
                .SetDirectoryPath(AppDomainUtils.ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles", ""))
                .SetInitialPersonalPath(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolderNotChanging())
                .GetActiveLocation();
        }

        /// <summary>
        /// The older settings, kept in the tool's own folder; empty when that file is not there.
        /// </summary>
        public static ConfigPaths GetPathSettingsOld()
        {
            return ConfigurePathsController.Create().SetInitIfEmpty(false).GetSettings() ?? new ConfigPaths();
        }

        /// <summary>
        /// Makes the path the active location of the older settings and saves them.
        /// </summary>
        public static void SetPath(ConfigPaths settings, string path)
        {
            var active = settings.GetConfigPath();
            if (active == null)
            {
                active = ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, path);
                settings.Configs.Add(active);
            }
            settings.Configs.ForEach(x => x.IsSelected = x == active);
            active.PathText = path;
            ConfigurePathsController.Create().SaveSettings(settings);
        }
    }
}

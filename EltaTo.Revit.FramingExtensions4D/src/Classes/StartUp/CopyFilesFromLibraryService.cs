using System.IO;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// Copies the configurations shipped in the component library into the user's folders the tools
    /// read them from, when a command starts. A file the user has already is never replaced, so
    /// saved changes survive; a library folder that is missing copies nothing.
    /// </summary>
    public static class CopyFilesFromLibraryService
    {
        public static void CopyFramingConfigurationFiles(string libraryPath)
        {
            CopyMissingFiles(Path.Combine(libraryPath, "Framing Configurations"), ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations());
        }

        public static void CopySheathingConfigurationFiles(string libraryPath)
        {
            CopyMissingFiles(Path.Combine(libraryPath, "Sheathing Configurations"), GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath());
        }

        /// <summary>
        /// Paneling is configured as the split of parts, so its files go with the part configurations.
        /// </summary>
        public static void CopyPanelingConfigurationFiles(string libraryPath)
        {
            CopyMissingFiles(Path.Combine(libraryPath, "Part Configurations"), GLOBAL_PARAMETERS.GetSplitPartsConfigPath());
        }

        public static void CopyHipValleyConfigurationFiles(string libraryPath)
        {
            CopyMissingFiles(Path.Combine(libraryPath, "HipValley Configurations"), HipValleyConfigRepository.GetPathToConfigs());
        }

        public static void CopyHipValleyMarkConfigurationFiles(string libraryPath)
        {
            CopyMissingFiles(Path.Combine(libraryPath, "HipValley Configurations", "Marks"), HipValleyMarkRepository.GetPathToConfigs());
        }

        public static void CopySelectionFiltersConfigurationsFiles(string libraryPath)
        {
            CopyMissingFiles(Path.Combine(libraryPath, "Selection Filters Configurations"), ConfigurationRepositoryPathUtils.GetOrCreatePathToSelectionFiltersConfigurations());
        }

        /// <summary>
        /// The workshop configurations lie in the installed library itself, not in its metric or
        /// imperial part.
        /// </summary>
        public static void CopyWorkshopConfigurations(string installedLibraryPath)
        {
            CopyMissingFiles(Path.Combine(installedLibraryPath, "Workshop Configurations"),
                             Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "Workshop Configurations"));
        }

        /// <summary>
        /// Subfolders are copied alike. An empty destination (a folder that could not be made) copies
        /// nothing.
        /// </summary>
        private static void CopyMissingFiles(string source, string destination)
        {
            if (string.IsNullOrEmpty(destination) || !Directory.Exists(source))
            {
                return;
            }

            Directory.CreateDirectory(destination);
            foreach (var file in Directory.GetFiles(source))
            {
                var target = Path.Combine(destination, Path.GetFileName(file));
                if (!File.Exists(target))
                {
                    File.Copy(file, target);
                }
            }

            foreach (var folder in Directory.GetDirectories(source))
            {
                CopyMissingFiles(folder, Path.Combine(destination, Path.GetFileName(folder)));
            }
        }
    }
}

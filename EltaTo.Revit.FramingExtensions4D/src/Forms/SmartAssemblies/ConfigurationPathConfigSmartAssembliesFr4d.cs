/*
 * Thin wrappers over the shared path configuration. GetSettings passes its arguments to a
 * ConfigurePathsController builder and returns the resulting ConfigPaths, and
 * GetInitialPersonalPath gives the default personal folder.
 */
using EltaTo.CommonControls.Services;
using EltaTo.Common.DTO;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class ConfigurationPathConfigSmartAssembliesFr4d
    {
        public static ConfigPaths GetSettings(bool initalizeIfEmpty = true, string initialPersonalPath = "",
            string pathToConfig = null, bool useNewConfigFile = false)
        {
            return ConfigurePathsController.Create()
                                    .SetInitialPersonalPath(initialPersonalPath)
                                    .SetDirectoryPath(pathToConfig)
                                    .SetInitIfEmpty(initalizeIfEmpty)
                                    .GetSettings();
        }

        public static string GetInitialPersonalPath()
        {
            // When GLOBAL_PARAMETERS.IsWallPlus is set the personal path is empty; otherwise it is
            // a named tool folder under application data.
            return GLOBAL_PARAMETERS.IsWallPlus ? "" : AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401", false);
        }
    }
}

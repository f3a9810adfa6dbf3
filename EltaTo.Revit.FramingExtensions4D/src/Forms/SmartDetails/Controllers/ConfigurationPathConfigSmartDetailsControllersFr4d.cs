using EltaTo.CommonControls.Services;
using EltaTo.Common.DTO;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// The locations of the smart details configurations.
    /// </summary>
    public class ConfigurationPathConfigSmartDetailsControllersFr4d
    {
        /// <summary>
        /// The stored locations, with the personal one of the tool's application data folder;
        /// with initalizeIfEmpty that one is made when none is stored.
        /// </summary>
        public static ConfigPaths GetSettings(bool initalizeIfEmpty)
        {
            return ConfigurePathsController.Create()
                .SetInitialPersonalPath(GetInitialPersonalPath())
                .SetInitIfEmpty(initalizeIfEmpty)
                .GetSettings();
        }

        public static string GetInitialPersonalPath()
        {
            return AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("SmartDetailsConfigurations", false);
        }
    }
}

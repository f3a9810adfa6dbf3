/*
 * Shows a modal dialog for Smart Dimension configuration paths, with a localized title that falls
 * back to fixed English text.
 */
using Autodesk.Revit.UI;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.View;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class OpenConfigLocations : ICommandStart
    {
        string _configurationPath;

        public OpenConfigLocations(string configurationPath)
        {
            _configurationPath = configurationPath;
        }

        public OpenConfigLocations()
        {
        }

        public Result Start(UIApplication uiApp)
        {

            // The created provider is not kept. The parameterless constructor leaves
            // _configurationPath null, and that null is passed on as is.
            ItemsProviderFactory.Create(uiApp, _configurationPath);

            new ConfigurePathsShower().
                SetHelpUrl("http://www.vendor.example/tools/").
                    SetTitle(Localization.GetString("FormTitleSmartDimensionConfigurationPaths", "Smart Dimension Configuration Paths")).
                    ShowDialog();

            // Succeeded is returned however the dialog was closed.
            return Result.Succeeded;
        }
    }
}

/*
 * Opens the dimension configuration window as a modal dialog. Its view model is built from an
 * ItemsProvider for the given configuration path, and its window settings are bound to a fixed XML
 * file. Succeeded is returned however the dialog closes.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using System.Windows;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class OpenElementConfiguration : ICommandStart
    {
        private readonly string _configurationPath;

        public OpenElementConfiguration(string configurationPath = null)
        {
            _configurationPath = configurationPath;
        }
        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
            var modelProvider = new DimensionConfigurationMainViewModelProvider(itemsProvider);

            Window dimensionConfigurationMainView = new DimensionConfigurationMainView(modelProvider.Provide(), new ViewPositionInitializer());
            // Binding before ShowDialog lets the stored settings apply to the window before it
            // appears.
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(dimensionConfigurationMainView, "DimensionConfigurationMainView.xml", openForDesigntime: true, initializeViewFromGlobalSettings: true);
            dimensionConfigurationMainView.ShowDialog();

            return Result.Succeeded;
        }
    }
}

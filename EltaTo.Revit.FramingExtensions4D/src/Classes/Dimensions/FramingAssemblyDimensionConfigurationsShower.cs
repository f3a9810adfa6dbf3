using System;
using System.Collections.Generic;
using System.Windows;
using EltaTo.Common.UI;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Revit.FramingExtensions4D.Translation;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Opens the smart dimensions configuration window from the framing assembly settings. The
    /// smart dimensions add-in registers at its start how the window's view model is made.
    /// </summary>
    public class FramingAssemblyDimensionConfigurationsShower
    {
        public static Func<IProvider<MainTreeViewModel>> GetDimensioningViewModel { get; set; }

        /// <summary>
        /// The texts of the dimensioning screens, measure rule names among them, are read from the
        /// resources of this add-in.
        /// </summary>
        public static void SetMeasureRuleTranslationProvider()
        {
            TranslationManager.Instance.TranslationProvider = new FramingExtensions4DResxTranslationProvider();
        }

        /// <summary>
        /// Shows the window on the named configuration and waits until it is closed;
        /// lastSelectedConfigurationName is the configuration chosen in it then. With
        /// bindWindowSettings the window keeps its position and size in DimensioningConfig.xml.
        /// Without a registered view model nothing is shown and the name comes back unchanged.
        /// </summary>
        public void ShowDimensioningConfigWindow(bool bindWindowSettings, string configurationName, out string lastSelectedConfigurationName)
        {
            Show(bindWindowSettings, configurationName, out lastSelectedConfigurationName);
        }

        /// <summary>
        /// The form the assembly view configuration window calls: configuration is the name of the
        /// dimensioning template, or the dimensioning configurations of an instance with the index
        /// of the one to open on. Null when no window could be shown, else the window's result.
        /// </summary>
        public bool? ShowDimensioningConfigWindow(bool bindWindowSettings, object configuration)
        {
            string configurationName = configuration as string;
            if (configuration is Tuple<List<SmartAssembliesSettingsVM>, int> configurations
                && configurations.Item2 >= 0 && configurations.Item2 < configurations.Item1.Count)
            {
                configurationName = configurations.Item1[configurations.Item2].ConfigurationName;
            }

            return Show(bindWindowSettings, configurationName, out _);
        }

        private static bool? Show(bool bindWindowSettings, string configurationName, out string lastSelectedConfigurationName)
        {
            lastSelectedConfigurationName = configurationName;
            if (GetDimensioningViewModel == null)
                return null;

            var mainViewModel = GetDimensioningViewModel().Provide();
            mainViewModel.ConfigurationSelectionViewModel.ChangeInitialConfigProvider(
                new Forms.FramingDimensioning.UI.Providers.MeasureConfigCollectionProviderByName(configurationName));
            if (bindWindowSettings)
                ((Window)mainViewModel.View).BindWindowSettingsToFile("DimensioningConfig.xml", true, true);

            var result = mainViewModel.ShowView();
            lastSelectedConfigurationName = mainViewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration?.Name ?? configurationName;
            return result;
        }
    }
}

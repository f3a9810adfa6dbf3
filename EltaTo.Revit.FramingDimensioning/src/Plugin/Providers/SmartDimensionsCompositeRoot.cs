/*
 * Sets up smart dimensioning for a session: installs a static diagonal-element filter, calls
 * repository creation when the configuration folder has no configurations, builds one
 * ItemsProvider and registers a delegate that the configurations shower calls for a tree
 * view-model provider. The two entry points differ in settings location, measure configuration
 * factory and final flag, and only the second returns its ItemsProvider.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using Autodesk.Revit.UI;
using System.IO;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

public class SmartDimensionsCompositeRoot
{
    public static void InitSmartDimensions(UIApplication uiApp, string smartDimensionsConfigurationsPath = null)
    {
        // Only null falls back to the main new-configurations folder; an empty string is kept as
        // given.
        smartDimensionsConfigurationsPath = smartDimensionsConfigurationsPath ?? SmartDimensionConfigurationRepository
                .GetPathToFrameDimensioningNewConfigurationsMainFolder();

        // Diagonal measurement excludes elements whose stud info has opening data; the filter is
        // static, so the last initialization wins.
        DiagonalElementMeasurementStrategy.AllowDiagonalElementsFilter = e => !StudInfo.StudInfoHasOpeningData(e);

        // With no configurations present, GetRepository is called on a library subfolder named by
        // the document's display unit system, and its result is discarded.
        if (!SmartDimensionConfigurationRepository.HasConfigurations(smartDimensionsConfigurationsPath))
        {
            SmartDimensionConfigurationRepository.GetRepository(
                uiApp.ActiveUIDocument.Document,
                Path.Combine(smartDimensionsConfigurationsPath, LibraryUtilities.GetLibraryName(uiApp.ActiveUIDocument.Document.DisplayUnitSystem)));

        }

        // Settings and configurations share one folder, and ItemsProviderFactory is bypassed, so
        // no Settings subfolder or existence check applies.
        var itemsProvider = new ItemsProvider(uiApp, smartDimensionsConfigurationsPath, smartDimensionsConfigurationsPath);

        // Each call of the delegate creates a new MainTreeViewModelProvider, all sharing this one
        // ItemsProvider.
        FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel =
            () => new MainTreeViewModelProvider(itemsProvider, null, null, true,true);
    }


    public static ItemsProvider InitSmartDimensionsForSmartAssemblies(UIApplication uiApp, string smartDimensionsConfigurationsPath, string smartDimensionsAppSettingsPath)
    {
        DiagonalElementMeasurementStrategy.AllowDiagonalElementsFilter = e => !StudInfo.StudInfoHasOpeningData(e);

        if (!SmartDimensionConfigurationRepository.HasConfigurations(smartDimensionsConfigurationsPath))
        {
            SmartDimensionConfigurationRepository.GetRepository(
                uiApp.ActiveUIDocument.Document,
                Path.Combine(smartDimensionsConfigurationsPath, LibraryUtilities.GetLibraryName(uiApp.ActiveUIDocument.Document.DisplayUnitSystem)));

        }

        var itemsProvider = new ItemsProvider(uiApp, smartDimensionsAppSettingsPath, smartDimensionsConfigurationsPath);

        // Unlike InitSmartDimensions, this passes OnlyPointBasedRulesMeasureConfigurationFactory
        // and false as the last flag.
        FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel =
            () => new MainTreeViewModelProvider(itemsProvider, null, new OnlyPointBasedRulesMeasureConfigurationFactory(), true, false);

        return itemsProvider;
    }
}

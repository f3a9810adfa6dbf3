using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

/// <summary>
/// Makes the configuration an assembly keeps of its own from the saved configuration it was made
/// with.
/// </summary>
public class AssemblyViewInstanceConfigFactory
{
    /// <summary>
    /// The configuration the assembly was made with and the dimensioning configurations its views
    /// use; null when the assembly names no configuration that can be found.
    /// </summary>
    public AssemblyViewInstanceConfig CreateInstanceConfiguration(AssemblyInstance assembly)
    {
        var configuration = AssemblyInfo.GetAssemblyConfiguration(assembly);
        if (configuration == null)
        {
            return null;
        }

        var dimensionConfigs = SmartAssembliesCache.GetAllDimensioningConfigsFull(assembly.Document);
        return new AssemblyViewInstanceConfig
        {
            Configuration = configuration,
            DimensionConfigurations = configuration.AssemblyViewsConfig != null
                ? configuration.AssemblyViewsConfig.GetDistinctDimensionConfigs(dimensionConfigs)
                : new List<SmartAssembliesSettingsVM>()
        };
    }
}

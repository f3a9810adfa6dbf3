using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ac.Mui;
using EltaTo.Common.Model;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// The smart dimensions configurations that framing assemblies can be dimensioned with: those of
    /// the library's unit system (set at start-up) in the smart dimensions configurations folder.
    /// </summary>
    public static class SmartDimensionsInSmartAssembliesConfigurationRepository
    {
        /// <summary>
        /// The none entry (empty GUID) first, then the configurations by name.
        /// </summary>
        public static List<DisplayModel<ConfigurationNameAndGuid>> LoadAvailableConfigurations()
        {
            var none = ConfigurationNameAndGuid.GetNone(Localization.GetString("cNone"));
            var result = new List<DisplayModel<ConfigurationNameAndGuid>> { new DisplayModel<ConfigurationNameAndGuid>(none.GUID, none.ConfigurationName, none) };

            var folder = Path.Combine(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder(), ConfigAppDomain.GetComponentLibraryUnitType());
            result.AddRange(new ConfigurationFileRepository<MeasureConfiguration>(folder).Get()
                .OrderBy(x => x.Name)
                .Select(x => new DisplayModel<ConfigurationNameAndGuid>(x.ID.ToString(), x.Name,
                    new ConfigurationNameAndGuid { ConfigurationName = x.Name, GUID = x.ID.ToString() })));
            return result;
        }
    }
}

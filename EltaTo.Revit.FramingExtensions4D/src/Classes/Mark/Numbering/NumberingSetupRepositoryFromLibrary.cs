/*
 * Repository of numbering setup configurations stored in a "Numbering Setup Configurations"
 * folder. That folder sits under the metric or imperial component library path reported by
 * AppDomainUtils and reaches GenericRepository through the GetPath override.
 */
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Utilities;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary> Numbering Setup Configurations located in the component library </summary>
    public class NumberingSetupRepositoryFromLibrary : GenericRepository<NumberingSetupConfiguration>
    {
        public NumberingSetupRepositoryFromLibrary() : base(true)
        {
        }

        public override string GetPath()
        {
            return Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Numbering Setup Configurations");
        }
    }
}

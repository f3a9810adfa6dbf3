using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
{
    /// <summary>
    /// Tree window config manager of the sheathing or part configurations of a repository: the
    /// window's view model is built around the chosen configuration.
    /// </summary>
    public class PartOrSheathingConfigurationVmConfigManager<T> : GenericConfigManager<T, PartOrSheathingConfigurationTreeWindowVM<T>>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public PartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository)
            : base(repository, x => new PartOrSheathingConfigurationTreeWindowVM<T>(x), form, doc)
        {
        }
    }
}

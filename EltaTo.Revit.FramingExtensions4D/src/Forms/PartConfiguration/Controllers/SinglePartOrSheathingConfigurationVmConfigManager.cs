using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Repositories.Implementations;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
{
    /// <summary>
    /// The config manager of the window that modifies the settings of one chosen layer or opening,
    /// over the repository the caller passes in.
    /// </summary>
    public class SinglePartOrSheathingConfigurationVmConfigManager<T> : PartOrSheathingConfigurationVmConfigManager<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public SinglePartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository)
            : base(form, doc, repository)
        {
        }
    }
}

/*
 * Connects the numbering setup configuration type to its tree window view model. The base manager
 * receives the document's numbering setup repository and a factory that wraps each configuration
 * in a NumberingSetupTreeWindowVm for that document.
 */
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupConfigurationManager : GenericConfigManager<NumberingSetupConfiguration, NumberingSetupTreeWindowVm>
    {
        public NumberingSetupConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "") : base(NumberingSetupRepository.GetRepository(doc), x => new NumberingSetupTreeWindowVm(x, doc), form, doc, activateConfiguration)
        {
        }
    }
}

/*
 * Configuration manager for truss member marks. It loads the repository through GetRepository,
 * which may first write the default file, and wraps each configuration in a
 * TrussMemberMarkTreeWindowVm for the given window and document.
 */
using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View;

public class TrussMemberMarkConfigurationManager : GenericConfigManager<TrussMemberMarkConfiguration, TrussMemberMarkTreeWindowVm>
{
    public TrussMemberMarkConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "") :
        base(TrussMemberMarkRepository.GetRepository(), (x) => new TrussMemberMarkTreeWindowVm(x), form, doc, activateConfiguration)
    {
    }
}

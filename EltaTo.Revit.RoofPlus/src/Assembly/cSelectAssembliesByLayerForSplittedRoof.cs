/*
 * Revit external command for the "cSelectAssembliesByLayerForSplittedRoof" Core action. The
 * instance Execute forwards the application to the static Execute, which builds Core with that
 * action and its looked-up transaction name, starts it and returns Core's Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Assembly/Select assemblies by layer for a split roof
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSelectAssembliesByLayerForSplittedRoof : IExternalCommand
{
    #region  Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
	    var ac = new Core
	    {
	    	UiApp = uiApp,
	    	Action = "cSelectAssembliesByLayerForSplittedRoof",
	    	TransactionName = Ac.Mui.Localization.GetString("cSelectAssembliesByLayerForSplittedRoof")
	    };

	    // Start takes no callback or licence flag on this path.
	    ac.Start();

	    return ac.Result;
    }
    #endregion
}

/*
 * Revit external command for the "cSelectAssembliesByLayer" Core action. The interface Execute
 * passes the application to the static Execute, which configures Core, starts it and returns its
 * Result, so other code can also launch it directly.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Assembly/Select assemblies by layer
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSelectAssembliesByLayer : IExternalCommand
{
    #region  Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
	    // The action key and the transaction-name lookup key are the same string.
	    var ac = new Core
	    {
	    	UiApp = uiApp,
	    	Action = "cSelectAssembliesByLayer",
	    	TransactionName = Ac.Mui.Localization.GetString("cSelectAssembliesByLayer")
	    };

	    ac.Start();

	    return ac.Result;
    }
    #endregion
}

/*
 * Revit external command for the "cUpdatePartAssembly" Core action. Execute passes the application
 * to a static Execute, which sets the action and the transaction name looked up under the same
 * key, starts Core and returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Command to Update a Part Assembly
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cUpdatePartAssembly : IExternalCommand
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
	    var ac = new Core
	    {
	    	UiApp = uiApp,
	    	Action = "cUpdatePartAssembly",
	    	TransactionName = Ac.Mui.Localization.GetString("cUpdatePartAssembly")
		};

	    // Runs through Start rather than StartProtected, with no callback.
	    ac.Start();

	    return ac.Result;
    }

    #endregion
}

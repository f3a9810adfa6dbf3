/*
 * Revit external command that runs Core with the string "cCreatePartAssembly" as both action and
 * transaction-name key, the same string cCreatePartAssembly uses. Its static Execute builds Core,
 * starts it and returns Core's Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Command to Create a Sip Part Assembly
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cCreateSipPartAssembly : IExternalCommand
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
	    // No CalledFromCLT callback is assigned, so this path only ever runs Core through its
	    // plain Start.
	    var ac = new Core
	    {
	    	UiApp = uiApp,
	    	Action = "cCreatePartAssembly",
	    	TransactionName = Ac.Mui.Localization.GetString("cCreatePartAssembly")
	    };

	    ac.Start();

	    return ac.Result;
    }

    #endregion
}

/*
 * Revit external command whose Execute builds a Core for the "cCreatePartAssembly" action, looks
 * up the transaction name under the same key, starts it and returns the Result Core holds
 * afterwards. With TransactionMode.Manual, Revit opens no transaction for it.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Command to Create a Part Assembly
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cCreatePartAssembly : IExternalCommand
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
	    	Action = "cCreatePartAssembly",
	    	TransactionName = Ac.Mui.Localization.GetString("cCreatePartAssembly")
	    };

	    // Result is read only after Start returns, so it reflects what Core set during the run.
	    ac.Start();

	    return ac.Result;
    }

    #endregion
}

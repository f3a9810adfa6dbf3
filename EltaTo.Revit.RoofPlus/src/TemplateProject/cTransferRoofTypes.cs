/*
 * Runs Core for the "cTransferRoofTypes" action. It does not implement IExternalCommand, so it
 * starts only when other code calls Start, optionally with a callback.
 */
using System;
using EltaTo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace EltaTo.Revit.RoofPlus.Commands.TemplateProject;

/// <summary>
/// Configuration/Transfer roof types
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cTransferRoofTypes
{
    #region Implementation
    public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
    {
	    var ac = new Core
	    {
		    UiApp = uiApp,
		    Action =  "cTransferRoofTypes",
		    TransactionName = Ac.Mui.Localization.GetString("cTransferRoofTypes")
	    };

	    ac.CalledFromCLT = calledFromCLT;
	    // Passing checkForLicence as false switches from Core.Start to Core.StartProtected.
	    if (checkForLicence)
	    {
		    ac.Start();
	    }
	    else
	    {
		    ac.StartProtected();
	    }

	    return ac.Result;
    }
    #endregion
}

/*
 * Revit external command for the "cDeleteAllRidges" Core action. Execute always goes through
 * Core.Start. The instance Start method also takes an optional callback and a checkForLicence flag
 * that chooses between Core.Start and Core.StartProtected.
 */
using System;
using EltaTo.Revit.MenuBuilder.Ribbon;
using EltaTo.Revit.SmartTags;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.HipValley;

/// <summary>
/// Hip-Valley/Delete All Ridges
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cDeleteAllRidges : IExternalCommand
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		var ac = new Core
		{
			UiApp = commandData.Application,
			Action = "cDeleteAllRidges",
			TransactionName = Ac.Mui.Localization.GetString("cDeleteAllRidges")
		};

		ac.Start();
		return ac.Result;
	}
        
    public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
    {
	    var ac = new Core
	    {
		    UiApp = uiApp,
		    Action = "cDeleteAllRidges",
		    TransactionName = Ac.Mui.Localization.GetString("cDeleteAllRidges")
	    };

	    ac.CalledFromCLT = calledFromCLT;
	    // True, the default, calls Start; false calls StartProtected instead. In both cases the
	    // Result is read from Core afterwards.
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

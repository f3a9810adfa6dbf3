/*
 * Revit external command for the "cDeleteRidge" Core action. Execute builds Core and runs it
 * through Start. The instance Start method repeats that setup but also stores an optional
 * callback, and its checkForLicence flag picks Core.Start or Core.StartProtected.
 */
using System;
using EltaTo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.HipValley;

/// <summary>
/// Hip-Valley/Delete Ridge
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cDeleteRidge : IExternalCommand
{
    #region  Implementation
     
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    var ac = new Core
		{
			UiApp = commandData.Application,
			Action =  "cDeleteRidge",
			TransactionName = Ac.Mui.Localization.GetString("cDeleteRidge")
		};

		ac.Start();
		return ac.Result;
    }

    	public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
    	{
    		var ac = new Core
    		{
    			UiApp = uiApp,
    			Action =  "cDeleteRidge",
    			TransactionName = Ac.Mui.Localization.GetString("cDeleteRidge")
    		};

    		ac.CalledFromCLT = calledFromCLT;
    		// With checkForLicence left at true this behaves like Execute plus the callback;
    		// passing false runs StartProtected.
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

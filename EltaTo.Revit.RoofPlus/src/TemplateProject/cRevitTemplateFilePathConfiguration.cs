/*
 * Revit external command with an availability check for the "cRevitTemplateFilePathConfiguration"
 * Core action. Execute calls the instance Start, which also accepts an optional callback,
 * configures and starts Core, and returns its Result.
 */
using System;
using EltaTo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.TemplateProject;

/// <summary>
/// Configuration/Template file path configuration
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cRevitTemplateFilePathConfiguration : IExternalCommand, IExternalCommandAvailability
{
    #region Implementation

    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Start(commandData.Application);
    }

    /// <summary>
    /// Always true, so the command is never disabled by selection.
    /// </summary>
    public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
    {
	    return true;
    }


    public Result Start(UIApplication UiApp, Action calledFromCLT = null)
    {
	    var ac = new Core
	    {
	    	UiApp = UiApp,
	    	Action = "cRevitTemplateFilePathConfiguration",
	    	TransactionName = Ac.Mui.Localization.GetString("cRevitTemplateFilePathConfiguration")
	    };

	    // Stored before Start; Execute leaves it null.
	    ac.CalledFromCLT = calledFromCLT;
	    ac.Start();

    	return ac.Result;
    }

    #endregion
   
}

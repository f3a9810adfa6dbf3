/*
 * Revit external command with an availability check that runs Core for the
 * "cTransferProjectStandarts" action. Execute hands the application to the instance Start, which
 * builds Core, starts it and returns the Result Core holds afterwards.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace EltaTo.Revit.RoofPlus.Commands.TemplateProject;

/// <summary>
/// Configuration/Transfer standards
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cTransferProjectStandarts : IExternalCommand,IExternalCommandAvailability
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Start(commandData.Application);
    }
    
    /// <summary>
    /// Returns true regardless of the application or selected categories, so the command stays
    /// enabled.
    /// </summary>
    public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
    {
	    return true;
    }

    // ReSharper disable once MemberCanBePrivate.Global
    public Result Start(UIApplication UiApp)
    {
	    var ac = new Core
	    {
		    UiApp = UiApp,
		    Action =  "cTransferProjectStandarts",
		    TransactionName = Ac.Mui.Localization.GetString("cTransferProjectStandarts")
	    };

	    ac.Start();

	    return ac.Result;
    }
    
    #endregion
}

/*
 * Revit external command with an availability check that runs Core for the
 * "cLoadAnnotationSymbols" action. Execute forwards the application to Start, which configures and
 * starts Core and returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.TemplateProject;

/// <summary>
/// Configuration/Load annotation symbols
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cLoadAnnotationSymbols : IExternalCommand,IExternalCommandAvailability
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    return Start(commandData.Application);
    }

    /// <summary>
    /// Returns true whatever the selection, so Revit keeps the command enabled wherever it asks
    /// this interface.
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
		    Action = "cLoadAnnotationSymbols",
		    TransactionName = Ac.Mui.Localization.GetString("cLoadAnnotationSymbols")
	    };

	    ac.Start();

	    return ac.Result;
    }

    #endregion
}

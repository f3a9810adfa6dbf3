/*
 * A Revit command that delegates to Core under the action "cDeleteRoof". Revit's Execute and the
 * static Execute overload both lead to Start, which builds Core, runs it and returns the Result
 * Core recorded.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;







namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cDeleteRoof : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Uses only commandData.Application; the other parameters are ignored.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Static entry point for callers that have just a UIApplication; a new instance is made each
      // time.
      cDeleteRoof command = new cDeleteRoof();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Action and transaction-name key are both "cDeleteRoof"; no action parameter is passed.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cDeleteRoof",
        TransactionName = Ac.Mui.Localization.GetString("cDeleteRoof"),
        actionParam = ""
      };

      core.Start();

      // Core's recorded outcome becomes the command's result.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      return true;
    }
    // ================================================================================================
  }
}

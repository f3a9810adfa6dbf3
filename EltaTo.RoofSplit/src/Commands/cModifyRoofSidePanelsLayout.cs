/*
 * A Revit command that delegates to Core under the action "cModifyRoofSidePanelsLayout". Revit's
 * Execute and the static Execute overload both reach Start, which builds Core, runs it and returns
 * the Result Core recorded.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




using Autodesk.Revit.DB;




namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cModifyRoofSidePanelsLayout : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Uses only commandData.Application; message and elements are ignored.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Static entry for callers holding just a UIApplication; each call gets its own instance.
      cModifyRoofSidePanelsLayout command = new cModifyRoofSidePanelsLayout();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Action and transaction-name key are both the class name, and actionParam is empty.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cModifyRoofSidePanelsLayout",
        TransactionName = Ac.Mui.Localization.GetString("cModifyRoofSidePanelsLayout"),
        actionParam = ""
      };

      core.Start();

      // The outcome Core set during Start is what the caller gets.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Returns true whatever the application or selected categories.
      return true;
    }
    // ================================================================================================
  }
}

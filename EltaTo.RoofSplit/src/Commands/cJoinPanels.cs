/*
 * A Revit command that delegates to Core under the action "cJoinPanels". Revit's Execute and the
 * static Execute overload both lead to Start, which builds Core, runs it and returns Core's
 * Result.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




using Autodesk.Revit.DB;




namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cJoinPanels : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Forwards commandData.Application only; message and elements are untouched.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Lets code with only a UIApplication run the command, on a new instance each call.
      cJoinPanels command = new cJoinPanels();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // The class name is both the action and the localization key, and actionParam is empty.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cJoinPanels",
        TransactionName = Ac.Mui.Localization.GetString("cJoinPanels"),
        actionParam = ""
      };

      core.Start();

      // The result Core set during Start goes back to the caller.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Returns true for any application state and selection.
      return true;
    }
    // ================================================================================================
  }
}

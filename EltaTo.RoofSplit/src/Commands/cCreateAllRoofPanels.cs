/*
 * Two Revit commands that pass straight through to Core. Revit's Execute and the static
 * Execute(UIApplication) both reach Start. Start hands Core the UI application, an action of
 * "cCreateAllRoofPanels" or "cCreateAllSidePanels", a localized transaction name under that same
 * key and an empty action parameter. Neither class does any work of its own: the command's Result
 * is whatever Core holds after its Start returns.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




using Autodesk.Revit.DB;




namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// Manual transaction mode: Revit opens no transaction, so the transaction name passed to Core is
  /// the one available for any model change.
  /// </summary>
  [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public class cCreateAllRoofPanels : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Builds a fresh command for callers outside Revit's command dispatch that hold only a
      // UIApplication.
      cCreateAllRoofPanels command = new cCreateAllRoofPanels();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // All four properties are assigned in the initializer before Core.Start reads them, so the
      // call below always sees a complete set.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cCreateAllRoofPanels",
        TransactionName = Ac.Mui.Localization.GetString("cCreateAllRoofPanels"),
        actionParam = ""
      };

      core.Start();

      // Read after Start, so it reflects the run just made.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Returns true unconditionally; neither the application nor the selected categories are
      // looked at.
      return true;
    }
    // ================================================================================================
  }

  /// <summary>
  /// Same pattern as the roof panel command above, with a different action and localization key.
  /// </summary>
  [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public class cCreateAllSidePanels : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Static route into the same Start on a new instance.
      cCreateAllSidePanels command = new cCreateAllSidePanels();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Both the action and the transaction-name key are "cCreateAllSidePanels"; actionParam stays
      // empty.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cCreateAllSidePanels",
        TransactionName = Ac.Mui.Localization.GetString("cCreateAllSidePanels"),
        actionParam = ""
      };

      core.Start();

      // Core's result is passed on unchanged.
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

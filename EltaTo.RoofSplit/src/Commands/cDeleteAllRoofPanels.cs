/*
 * Two delete commands built the same way: each routes Revit's Execute and a static
 * Execute(UIApplication) into Start. Start passes Core the UI application, the class name as
 * action and localization key, and an empty parameter, then returns Core's Result. The classes
 * differ only in those strings, "cDeleteAllRoofPanels" and "cDeleteAllSidePanels".
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




using Autodesk.Revit.DB;




namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// Manual mode leaves transaction handling to the code run here, which is why Core receives a
  /// transaction name.
  /// </summary>
  [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public class cDeleteAllRoofPanels : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Forwards only the application; message and elements play no part.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Fresh instance per call; nothing is kept between runs.
      cDeleteAllRoofPanels command = new cDeleteAllRoofPanels();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Action "cDeleteAllRoofPanels" also keys the localized transaction name; actionParam is
      // empty.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cDeleteAllRoofPanels",
        TransactionName = Ac.Mui.Localization.GetString("cDeleteAllRoofPanels"),
        actionParam = ""
      };

      core.Start();

      // Core's outcome after Start is returned as is.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Always true, regardless of input.
      return true;
    }
    // ================================================================================================
  }

  /// <summary>
  /// Same structure as the class above, keyed "cDeleteAllSidePanels".
  /// </summary>
  [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public class cDeleteAllSidePanels : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
      // Static entry on a new instance, for callers without ExternalCommandData.
      cDeleteAllSidePanels command = new cDeleteAllSidePanels();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Only the action and localization key differ from the roof-panel variant.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cDeleteAllSidePanels",
        TransactionName = Ac.Mui.Localization.GetString("cDeleteAllSidePanels"),
        actionParam = ""
      };

      core.Start();

      // Passes Core's result through.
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

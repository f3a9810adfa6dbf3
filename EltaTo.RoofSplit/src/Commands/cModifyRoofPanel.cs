/*
 * A Revit command that hands its work to Core under the action "cModifyRoofPanel" and returns
 * Core's Result. Revit's Execute is the only route to Start.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




using Autodesk.Revit.DB;




namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cModifyRoofPanel : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Forwards just the UIApplication.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public Result Start(UIApplication UiApp)
    {
      // The class name serves as the action and as the localization key, with an empty
      // actionParam.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cModifyRoofPanel",
        TransactionName = Ac.Mui.Localization.GetString("cModifyRoofPanel"),
        actionParam = ""
      };

      core.Start();

      // Read after Core.Start, so it matches that run.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Unconditionally true.
      return true;
    }
    // ================================================================================================
  }
}

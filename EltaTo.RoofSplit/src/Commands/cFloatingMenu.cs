/*
 * A Revit command that hands its work to Core under the action "cFloatingMenu" and returns Core's
 * Result. Revit's Execute is its only entry point.
 */
using System.Text;

//Autodesk
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;


namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
  public class cFloatingMenu : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Only the UIApplication is passed on.
      return Start(commandData.Application);
    }
    // ================================================================================================
    /// <summary>
    /// Shows the floating menu.
    /// </summary>
    public Result Start(UIApplication UiApp)
    {
      // The class name is both the action and the transaction-name key; actionParam is empty.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cFloatingMenu",
        TransactionName = Ac.Mui.Localization.GetString("cFloatingMenu"),
        actionParam = ""
      };

      core.Start();

      // Core's outcome after Start becomes the command's result.
      return core.Result;
    }

    /// <summary>
    /// Always true; no inputs are checked.
    /// </summary>
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      return true;
    }

  }
}

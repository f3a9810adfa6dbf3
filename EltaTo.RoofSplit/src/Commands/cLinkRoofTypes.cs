/*
 * A Revit command that runs Core with the action "cLinkRoofTypes" and returns the Result Core
 * holds afterwards. Revit's Execute is its only entry, as there is no static overload.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




using Autodesk.Revit.DB;




namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cLinkRoofTypes : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Only the UIApplication is passed to Start.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public Result Start(UIApplication UiApp)
    {
      // The action and the transaction-name key are both "cLinkRoofTypes"; no extra parameter is
      // sent.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cLinkRoofTypes",
        TransactionName = Ac.Mui.Localization.GetString("cLinkRoofTypes"),
        actionParam = ""
      };

      core.Start();

      // Core's recorded outcome becomes the command's result.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Always true.
      return true;
    }
    // ================================================================================================
  }
}

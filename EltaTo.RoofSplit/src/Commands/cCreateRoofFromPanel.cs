/*
 * A single Revit command that hands its work to Core under the action "cCreateRoofFromPanel".
 * Revit's Execute and the static Execute overload both reach Start, which builds Core, runs it and
 * returns its Result.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;







namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cCreateRoofFromPanel : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Only commandData.Application is used; message and elements are left untouched.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Lets code holding just a UIApplication run the command on a fresh instance.
      cCreateRoofFromPanel command = new cCreateRoofFromPanel();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // The class name doubles as the action and as the key for the localized transaction name,
      // with no extra parameter.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cCreateRoofFromPanel",
        TransactionName = Ac.Mui.Localization.GetString("cCreateRoofFromPanel"),
        actionParam = ""
      };

      core.Start();

      // The outcome Core recorded during Start becomes the command's result.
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

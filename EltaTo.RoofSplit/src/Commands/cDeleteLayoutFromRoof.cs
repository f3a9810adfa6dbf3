/*
 * A Revit command that runs Core with the action "cDeleteLayoutFromRoof". Both Revit's Execute and
 * the static Execute overload lead to Start, which fills Core, calls its Start and returns Core's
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
  public class cDeleteLayoutFromRoof : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Only the UIApplication is forwarded; the message and element set are not used.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // Gives code without ExternalCommandData a way in, on a new instance each time.
      cDeleteLayoutFromRoof command = new cDeleteLayoutFromRoof();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Action and transaction-name key share the class name; actionParam carries nothing.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cDeleteLayoutFromRoof",
        TransactionName = Ac.Mui.Localization.GetString("cDeleteLayoutFromRoof"),
        actionParam = ""
      };

      core.Start();

      // The result Core set during Start is what Revit receives.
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

/*
 * A Revit command that runs Core with the action "cEraseSchema". Unlike most commands here, it has
 * no static overload, so Revit's Execute is its only way into Start. Start builds Core, runs it
 * and returns Core's Result.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;







namespace EltaTo.RoofSplit.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cEraseSchema : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Forwards the UIApplication only.
      return Start(commandData.Application);
    }
    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public Result Start(UIApplication UiApp)
    {
      // The localization call gets a second text, "Erase Schema", along with the key, and the
      // action is the class name with an empty parameter.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cEraseSchema",
        TransactionName = Ac.Mui.Localization.GetString("cEraseSchema", "Erase Schema"),
        actionParam = ""
      };

      core.Start();

      // The outcome Core recorded during Start is returned to Revit.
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

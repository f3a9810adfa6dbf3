/*
 * A Revit command that runs Core with the action "cFrameRoof" and returns the Result Core holds
 * afterwards. Revit's Execute is the only way in, since there is no static overload.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// Only the UI and Attributes namespaces are imported, so Result is Autodesk.Revit.UI.Result and
  /// ElementSet is written with its full DB namespace.
  /// </summary>
  [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public class cFrameRoof : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Passes on just the UIApplication.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public Result Start(UIApplication UiApp)
    {
      // Action and localization key are "cFrameRoof"; no parameter accompanies the action.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cFrameRoof",
        TransactionName = Ac.Mui.Localization.GetString("cFrameRoof"),
        actionParam = ""
      };

      core.Start();

      // Returned after Core.Start, reflecting that run.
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

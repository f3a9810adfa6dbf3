/*
 * A Revit command that runs Core with the action "cInsertHipValley" and returns Core's Result. It
 * has no static overload, so Revit's Execute is the only path to Start.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;




namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// The DB namespace is not imported here, so ElementSet is fully qualified and Result comes from
  /// Autodesk.Revit.UI.
  /// </summary>
  [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
  [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
  public class cInsertHipValley : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Only the UIApplication is forwarded.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public Result Start(UIApplication UiApp)
    {
      // Besides the key, the localization call gets a second text, "Insert Hip/Valley"; the action
      // is the class name with an empty parameter.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cInsertHipValley",
        TransactionName = Ac.Mui.Localization.GetString("cInsertHipValley","Insert Hip/Valley"),
        actionParam = ""
      };

      core.Start();

      // Core's outcome after Start is the command's result.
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

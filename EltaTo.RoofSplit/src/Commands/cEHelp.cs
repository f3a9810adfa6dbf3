//Autodesk
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;


using EltaTo.RoofSplit.Properties;

namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// Opens the help address through HttpLinkLauncher; its GetHelpURL is also called by cAbout
  /// during application-domain set-up, so both use the same address.
  /// </summary>
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
  public class cEHelp : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      return Start(commandData.Application);
    }
    // ================================================================================================
    /// <summary>
    /// Opens the help page.
    /// </summary>
    public Result Start(UIApplication UiApp)
    {
      // The address is looked up on each run, and the result below does not depend on the launch.
      Ac.Gui.Controls.HttpLinkLauncher.OpenLink(GetHelpURL());
      
      return Result.Succeeded;
    }

    /// <summary>
    /// Returns the component parameter "EHelpUrl" when it is set, and otherwise a fixed built-in
    /// address.
    /// </summary>
    public static string GetHelpURL()
    { 
      // Only null leads to the fallback; the parameter is read twice, once for the test and once
      // for the return.
      if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
      {
        return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
      }

      // Used when the component has no "EHelpUrl" value.
      return "http://www.roof-layout.example/products/bim-solutions/roof-panel-layout/e-help";
    }
  }

}

//Autodesk
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Licencing;


namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// Opens the update address through HttpLinkLauncher and always reports success.
  /// </summary>
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
  public class commandUpdate : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    /// <summary>
    /// Public and not readonly, so other code can replace this default, and GetUpdateURL reads its
    /// value at the time of each call.
    /// </summary>
    public static string UpdateUrl = @"http://www.roof-tools.example/RoofLayout-download-page-001/";
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      return Start(commandData.Application);
    }
    // ================================================================================================
    /// <summary>
    /// Opens the update page.
    /// </summary>
    public Result Start(UIApplication UiApp)
    {
      // The address is looked up on every run; the returned result does not depend on the launch.
      Ac.Gui.Controls.HttpLinkLauncher.OpenLink(GetUpdateURL());
      
      return Result.Succeeded;
    }

    /// <summary>
    /// A set component parameter "UpdateUrl" wins over the static field.
    /// </summary>
    public static string GetUpdateURL()
    { 
      // Only null counts as unset; the parameter is read once for the test and again for the
      // return.
      if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
      {
        return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
      }

      // Falls back to the field's current value, which may differ from its initial one.
      return UpdateUrl;
    
    }
  }

}

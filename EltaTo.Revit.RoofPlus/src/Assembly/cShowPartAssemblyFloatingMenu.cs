/*
 * Revit external command that starts Core with the "cShowPartAssemblyFloatingMenu" action. The
 * interface Execute defers to a static Execute, which can also be called with just a
 * UIApplication, and both return the Result that Core holds after Start.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Assembly/Show part assembly floating menu
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cShowPartAssemblyFloatingMenu : IExternalCommand
{
  #region Implementation
  public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
  {
    return Execute(commandData.Application);
  }
    
  public static Result Execute(UIApplication uiApp)
  {
    var ac = new Core
    {
      UiApp = uiApp,
      Action = "cShowPartAssemblyFloatingMenu",
      TransactionName =
        Ac.Mui.Localization.GetString("cShowPartAssemblyFloatingMenu")
    };

    // Core receives only the application, action and transaction name; CalledFromCLT is not set.
    ac.Start();

    return ac.Result;
  }

  #endregion
}

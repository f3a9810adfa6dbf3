/*
 * Revit external command that runs the shared Core engine under the "cAddVerticalBlock" action.
 * The Revit entry point, the static Execute and Start all lead to a single Core run, and that
 * run's Result is passed back to the caller.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;
using System;

namespace EltaTo.Revit.RoofPlus.Commands.AddAdditional;

/// <summary>
/// Add a block of verticals
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cAddVerticalBlock: IExternalCommand
{
  #region Implementation
  public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
  {
    return Execute(commandData.Application);
  }

  public static Result Execute(UIApplication uiApp)
  {
    return Start(uiApp);
  }

  public static Result Start(UIApplication uiApp,Action calledFromCLT = null)
  {
    var ac = new Core()
    {
      UiApp = uiApp,
      Action = "cAddVerticalBlock",
      TransactionName = Ac.Mui.Localization.GetString("cAddVerticalBlock")
    };
    // The optional callback is stored on Core before Start is called; when the command is launched
    // through Execute it stays null.
    ac.CalledFromCLT = calledFromCLT;
    ac.Start();

    return ac.Result;
  }
  #endregion
}

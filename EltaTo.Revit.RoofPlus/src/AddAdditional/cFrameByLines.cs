/*
 * Revit external command that starts the shared Core engine for the "cFrameByLines" action.
 * Execute hands the application to the static Execute, which calls Start, so every entry point
 * ends in the same Core run.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

using System;

namespace EltaTo.Revit.RoofPlus.Commands.AddAdditional;

/// <summary>
/// Frame By Lines
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cFrameByLines: IExternalCommand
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
      Action = "cFrameByLines",
      TransactionName = Ac.Mui.Localization.GetString("cFrameByLines")
		};
    // Assigned before Start runs; the Execute path leaves it null, and other callers may pass
    // their own callback.
    ac.CalledFromCLT = calledFromCLT;
    ac.Start();

    return ac.Result;
  }
	#endregion
}

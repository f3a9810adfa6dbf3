/*
 * Host command whose Execute calls Start with its defaults; Start fills a Core named after the
 * class, with the optional calledFromCLT callback, runs it and returns its result.
 */
using System;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cTrimmExtendRunsOfElements : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var core = new Core
			{
				UiApp = uiApp,
				Action = nameof(cTrimmExtendRunsOfElements),
				TransactionName = Localization.GetString(nameof(cTrimmExtendRunsOfElements)),
				CalledFromCLT = calledFromCLT
			};
			// With checkForLicence false, StartProtected runs in place of Start; Execute keeps the
			// default true.
			if (checkForLicence)
			{
				core.Start();
			}
			else
			{
				core.StartProtected();
			}
			return core.Result;
		}
	}
}

/*
 * Revit command whose entry points all lead to Start, which builds a Core from the application,
 * uses this class name as the action key and as the key for the localized transaction title, runs
 * it and returns Core's Result.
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
	public class cAddAditionalElement : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			return Start(uiApp);
		}

		public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAddAditionalElement),
				TransactionName = Localization.GetString(nameof(cAddAditionalElement))
			};
			// This has to be set before aCore.Start() so the run can see it; on the Execute path
			// it stays null.
			aCore.CalledFromCLT = calledFromCLT;
			aCore.Start();

			return aCore.Result;
		}
	}
}

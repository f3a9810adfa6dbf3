/*
 * Revit command with two independent paths. Static Execute runs a Core keyed by this class name
 * through Start. Instance Start builds another Core, attaches the caller's callback and picks
 * Start or StartProtected by flag. Each path returns the Result of the Core it made.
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
	public class cAllignNogging : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignNogging),
				TransactionName = Localization.GetString(nameof(cAllignNogging))
			};
			// No callback is set here, so this path differs from Start called with defaults only
			// in leaving CalledFromCLT untouched.
			aCore.Start();

			return aCore.Result;
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignNogging),
				TransactionName = Localization.GetString(nameof(cAllignNogging))
			};

			aCore.CalledFromCLT = calledFromCLT;

			// Passing false sends the run through StartProtected instead of Start.
			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

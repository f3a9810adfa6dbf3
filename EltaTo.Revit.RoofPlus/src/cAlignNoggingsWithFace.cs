/*
 * Revit command in which static Execute builds a Core keyed by this class name and starts it.
 * Instance Start builds a second, independent Core with a callback and a flag that picks the start
 * method. Each path returns its own Core's Result.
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
	public class cAlignNoggingsWithFace : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			// Unlike Start, this path leaves CalledFromCLT unassigned.
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAlignNoggingsWithFace),
				TransactionName = Localization.GetString(nameof(cAlignNoggingsWithFace))
			};
			aCore.Start();

			return aCore.Result;
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAlignNoggingsWithFace),
				TransactionName = Localization.GetString(nameof(cAlignNoggingsWithFace))
			};

			aCore.CalledFromCLT = calledFromCLT;

			// When true, the run is the same as Execute's; when false, StartProtected is called.
			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

/*
 * Revit command with two separate ways to run a Core keyed by this class name. Static Execute
 * builds one Core and calls Start. Instance Start builds its own Core, attaches a callback and
 * chooses between Start and StartProtected. Each returns the Result of the Core it made.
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
	public class cAlignNoggingsFaceWithFace : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			// This repeats Start's setup but never sets CalledFromCLT and always calls
			// aCore.Start().
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAlignNoggingsFaceWithFace),
				TransactionName = Localization.GetString(nameof(cAlignNoggingsFaceWithFace))
			};
			aCore.Start();

			return aCore.Result;
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAlignNoggingsFaceWithFace),
				TransactionName = Localization.GetString(nameof(cAlignNoggingsFaceWithFace))
			};

			aCore.CalledFromCLT = calledFromCLT;

			// The default true gives the same call as Execute; false calls StartProtected instead.
			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

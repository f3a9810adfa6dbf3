/*
 * Revit command with a static Execute that starts a Core keyed by this class name, and an instance
 * Start that builds its own Core with a callback and a choice of start method. Both return the
 * Result of the Core they created.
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
	public class cAllignStudsByTwoFaces : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			// Unlike Start, this path does not assign CalledFromCLT.
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsByTwoFaces),
				TransactionName = Localization.GetString(nameof(cAllignStudsByTwoFaces))
			};
			aCore.Start();

			return aCore.Result;
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsByTwoFaces),
				TransactionName = Localization.GetString(nameof(cAllignStudsByTwoFaces))
			};

			aCore.CalledFromCLT = calledFromCLT;

			// With the default true this behaves like Execute; false calls StartProtected.
			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

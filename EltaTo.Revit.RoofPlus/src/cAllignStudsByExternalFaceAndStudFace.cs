/*
 * Revit command that runs a Core keyed and titled by this class name. Static Execute always calls
 * Start. Instance Start can also take a callback and, with checkForLicence false, calls
 * StartProtected instead. Each call builds a fresh Core and returns that Core's Result.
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
	public class cAllignStudsByExternalFaceAndStudFace : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			// Same settings as in Start, but CalledFromCLT is not assigned.
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsByExternalFaceAndStudFace),
				TransactionName = Localization.GetString(nameof(cAllignStudsByExternalFaceAndStudFace))
			};
			aCore.Start();

			return aCore.Result;
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsByExternalFaceAndStudFace),
				TransactionName = Localization.GetString(nameof(cAllignStudsByExternalFaceAndStudFace))
			};

			aCore.CalledFromCLT = calledFromCLT;

			// With the default true this matches Execute; false selects StartProtected.
			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

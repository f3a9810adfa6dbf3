using System;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
	/// <summary>
	/// Revit command: static Execute starts a Core keyed and titled by this class name. Instance
	/// Start builds a separate Core that also carries a callback, and it calls either Start or
	/// StartProtected. Both return the Result of their own Core.
	/// </summary>
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cAllignStudsBySelectedStud : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}


		public static Result Execute(UIApplication uiApp)
		{
			// This path sets no CalledFromCLT and always uses Start.
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsBySelectedStud),
				TransactionName = Localization.GetString(nameof(cAllignStudsBySelectedStud))
			};
			aCore.Start();

			return aCore.Result;
		}

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsBySelectedStud),
				TransactionName = Localization.GetString(nameof(cAllignStudsBySelectedStud))
			};

			aCore.CalledFromCLT = calledFromCLT;

			// false switches the call to StartProtected; true keeps the same call Execute makes.
			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

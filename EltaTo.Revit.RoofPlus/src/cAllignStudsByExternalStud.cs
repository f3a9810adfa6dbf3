/*
 * Revit command whose Execute overloads reach static Start with default arguments. With those
 * defaults there is no callback and aCore.Start() is called. Other callers can pass a callback or
 * select StartProtected.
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
	public class cAllignStudsByExternalStud : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}


		/// <summary>
		/// With defaults, calledFromCLT is null and checkForLicence is true.
		/// </summary>
		public static Result Execute(UIApplication uiApp) => Start(uiApp);


		public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAllignStudsByExternalStud),
				TransactionName = Localization.GetString(nameof(cAllignStudsBySelectedStud))
			};

			aCore.CalledFromCLT = calledFromCLT;

			if (checkForLicence)
				aCore.Start();
			else
				aCore.StartProtected();

			return aCore.Result;
		}
	}
}

/*
 * Sets up a Core with the Revit application, this class name as Action and a localized caption,
 * starts it and returns core.Result. Execute serves Revit and Start serves direct callers.
 */
namespace EltaTo.Revit.RoofPlus.Commands
{
	using System;
	#region Namespaces Autodesk
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	using Autodesk.Revit.Attributes;

	#endregion

	#region Namespaces Ac
	using Ac.Mui;
	#endregion

	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class cInsertHipValley: IExternalCommand
	{
		//-----------------------------------------------------------

		public Result Execute(
			ExternalCommandData commandData,
			ref string message,
			ElementSet elements)
		{
			// The second argument gives the lookup a literal caption, which Start does not pass.
			Core core = new ()
			{
				UiApp = commandData.Application,
				Action = nameof(cInsertHipValley),
				TransactionName = Localization.GetString(nameof(cInsertHipValley), "Insert Hip/Valley")
			};

			core.Start();

			return core.Result;

		} // Execute

		//-----------------------------------------------------------

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			Core core = new ()
			{
				UiApp = uiApp,
				Action = nameof(cInsertHipValley),
				TransactionName = Localization.GetString(nameof(cInsertHipValley)),
				CalledFromCLT = calledFromCLT
			};

			// With checkForLicence false, the run goes through core.StartProtected instead of
			// core.Start.
			if (checkForLicence == true)
				core.Start();
			else
				core.StartProtected();
			
			// The result is read only after the chosen Core entry returns.
			return core.Result;

		} // Start

		//-----------------------------------------------------------

	} // cInsertHipValley
} // EltaTo.Revit.RoofPlus.Commands

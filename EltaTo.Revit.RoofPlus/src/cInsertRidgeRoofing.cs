/*
 * Places the Revit application, this class name as Action and a localized caption in a Core,
 * starts it and returns core.Result. Execute serves Revit's call and Start serves other code.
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

	/// <summary>
	/// Revit opens no transaction for a manual-mode command, so edits depend on the code Core runs.
	/// </summary>
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]

	public class cInsertRidgeRoofing: IExternalCommand
	{
		//-----------------------------------------------------------

		public Result Execute(
		  ExternalCommandData commandData,
		  ref string message,
		  ElementSet elements)
		{
			Core core = new ()
			{
				UiApp = commandData.Application,
				Action = nameof(cInsertRidgeRoofing),
				TransactionName = Localization.GetString(nameof(cInsertRidgeRoofing))
			};

			core.Start();
            
			return core.Result;
        } // Execute

		//-----------------------------------------------------------

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			// Start passes the optional callback through as CalledFromCLT, which is null by
			// default.
			Core core = new ()
			{
				UiApp = uiApp,
				Action = nameof(cInsertRidgeRoofing),
				TransactionName = Localization.GetString(nameof(cInsertRidgeRoofing)),
				CalledFromCLT = calledFromCLT
			};

			// The flag only picks core.Start when true or core.StartProtected when false.
			if (checkForLicence == true)
				core.Start();
			else
				core.StartProtected();
			
			return core.Result;

		} // Start

		//-----------------------------------------------------------

	} // cInsertRidgeRoofing
} // EltaTo.Revit.RoofPlus.Commands

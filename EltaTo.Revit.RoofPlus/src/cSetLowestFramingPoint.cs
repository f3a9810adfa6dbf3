/*
 * Starts the action keyed by this class name through Core and returns Core's Result. Revit's
 * Execute forwards to a static Execute that needs only a UIApplication, and the instance Start
 * also takes a callback and a flag that chooses the Core entry.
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
	public class cSetLowestFramingPoint: IExternalCommand
	{
		//-----------------------------------------------------------

		public Result Execute(
		  ExternalCommandData commandData,
		  ref string message,
		  ElementSet elements)
		{
			return Execute(commandData.Application);

		} // Execute

		/// <summary>
		/// Static, so callers without ExternalCommandData or an instance reach the same core.Start
		/// route.
		/// </summary>
		public static Result Execute(UIApplication uiApp)
		{
			Core core = new ()
			{
				UiApp = uiApp,
				Action = nameof(cSetLowestFramingPoint),
				TransactionName = Localization.GetString(nameof(cSetLowestFramingPoint))
			};

			core.Start();
            
			return core.Result;

		} // Execute

		public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			Core core = new ()
			{
				UiApp = uiApp,
				Action = nameof(cSetLowestFramingPoint),
				TransactionName = Localization.GetString(nameof(cSetLowestFramingPoint)),
				CalledFromCLT = calledFromCLT
			};

			// false switches to core.StartProtected, and true, the default, matches the static
			// Execute.
			if (checkForLicence == true)
				core.Start();
			else
				core.StartProtected();
			
			return core.Result;

		} // Start

		//-----------------------------------------------------------

	} // cSetLowestFramingPoint
} // EltaTo.Revit.RoofPlus.Commands

/*
 * Runs the action keyed by this class name through Core. Execute forwards Revit's call to the
 * static Start with its defaults, so that call gets no callback and takes the core.Start route.
 */
namespace EltaTo.Revit.RoofPlus.Commands
{
	using System;

	#region Namespaces Ac
	using Ac.Mui;
	#endregion

	#region Namespaces Autodesk
	using Autodesk.Revit.Attributes;
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	#endregion

	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]

	public class cFrameWallEnds: IExternalCommand
	{
		//-----------------------------------------------------------

		public Result Execute(
			ExternalCommandData commandData,
			ref string message,
			ElementSet elements)
		{
			return Start(commandData.Application);
		}

		//-----------------------------------------------------------

		public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			// CalledFromCLT passes the caller's callback to Core unchanged and stays null when the
			// caller omits it.
			Core core = new ()
			{
				UiApp = uiApp,
				Action = nameof(cFrameWallEnds),
				TransactionName = Localization.GetString(nameof(cFrameWallEnds)),
				CalledFromCLT = calledFromCLT
			};

			// true calls core.Start and false calls core.StartProtected; nothing else differs
			// between the two routes.
			if (checkForLicence == true)
				core.Start();
			else
				core.StartProtected();
			
			return core.Result;

		} // Start

		//-----------------------------------------------------------

	} // cFrameWallEnds
} // namespace
